using System;
using System.IO;

namespace PathCreator
{
    class UrlCreator : Path2Path
    {
        protected override string ConvertPath(string filePath)
        {
            string url = string.Empty;

            if (filePath == null || filePath.Length == 0)
            {
                return url;
            }

            if (filePath.Length > 0)
            {
                if (NativeMethods.PathIsUNC(filePath))
                {
                    url = string.Format("file:{0}", filePath.Replace("\\d$\\x\\y", string.Empty).Replace("\\", "/"));
                }
                else
                {
                    try
                    {
                        // FileInfo resolves relative input against the current directory, so the
                        // Uri always receives an absolute path.
                        FileInfo fileInfo = new FileInfo(filePath);
                        Uri uniFormResource = new Uri(fileInfo.FullName);

                        if (uniFormResource.IsAbsoluteUri)
                            url = Uri.UnescapeDataString(uniFormResource.AbsoluteUri);
                    }
                    catch (UriFormatException) { }
                    catch (ArgumentException) { }
                    catch (NotSupportedException) { }
                }
            }

            return url;
        }
    }
}
