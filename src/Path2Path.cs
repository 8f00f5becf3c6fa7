/*
 * Base for the path converters. GetPath first reduces the input to one path through ClearPath,
 * then hands it to the subclass's ConvertPath. It wraps a non-empty result in angle brackets when
 * asked.
 */
using System;

namespace PathCreator
{
    abstract class Path2Path
    {
        // 不要な文字を除外
        private string ClearPath(string filePath)
        {
            string retPath = string.Empty;

            if (filePath.Length > 0)
            {
                // "<", ">"のマークに囲まれた文字列を取る
                int indexStartChar = filePath.IndexOf('<', 0);

                // Only the first "<" and the first ">" after it count. For example, "see <\\srv\a>
                // now" keeps "\\srv\a>", and the stray ">" is stripped on the next step.
                if (0 <= indexStartChar)
                {
                    int indexEndChar = filePath.IndexOf('>', indexStartChar);

                    if (0 <= indexEndChar && indexStartChar < indexEndChar)
                    {
                        filePath = filePath.Substring(indexStartChar + 1, indexEndChar - indexStartChar);
                    }
                }

                // 改行や"<", ">"のマークを削除する
                retPath = filePath.Replace("\r", "").Replace("\n", "").Replace("<", "").Replace(">", "").Trim();
            }

            return retPath;
        }

        protected abstract string ConvertPath(string basePath);

        public string GetPath(string basePath, bool isAddLtGt)
        {
            basePath = ClearPath(basePath);
            string retPath = ConvertPath(basePath);

            // Empty results are never wrapped, so callers can still test Length to detect failure.
            if (retPath.Length > 0 & isAddLtGt)
            {
                retPath = "<" + retPath + ">";
            }

            return retPath;
        }
    }
}
