/*
 * Stores user options as values under one per-user registry key; every property reads through
 * GetValue and writes through SetValue. Reads fall back to a default when the key or the value is
 * missing, so a first run gets zero, false or an empty string. Flags are stored as DWORD 0 or 1,
 * and any non-zero value reads as true; text options are stored as strings. Each access opens and
 * closes the key, so nothing is cached between calls.
 */
using System;
using Microsoft.Win32;

namespace PathCreator
{
    static class PathCreatorRegistry
    {
        // HKEY_CURRENT_USER以下のキー
        private const string KeyName = @"Software\PathCreator";

        // ウィンドウの幅
        public static int WindowWidth
        {
            get
            {
                // Zero means no width has been saved; the unboxing cast needs a DWORD value, which
                // the setter always writes.
                return (int)GetValue("WindowWidth", 0);
            }
            set
            {
                SetValue("WindowWidth", value, RegistryValueKind.DWord);
            }
        }

        // UNCテキストボックスを複数行にする
        public static bool IsMultiLineUNCTextBox
        {
            get
            {
                // Any non-zero stored value counts as true, so a value of 2 set by hand still
                // reads as true.
                return (int)GetValue("IsMultiLineUNCTextBox", 0) != 0;
            }
            set
            {
                // Written as 1 or 0 so that the getter's non-zero test reads it back.
                SetValue("IsMultiLineUNCTextBox", value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        // <>を付加する
        public static bool IsAddLtGt
        {
            get
            {
                return (int)GetValue("IsAddLtGt", 0) != 0;
            }
            set
            {
                SetValue("IsAddLtGt", value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        // ファイル一覧を付加する
        public static bool IsCreateFilesWhenUnc
        {
            get
            {
                return (int)GetValue("IsCreateFilesWhenUnc", 0) != 0;
            }
            set
            {
                SetValue("IsCreateFilesWhenUnc", value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        // ファイル指定時も一覧
        public static bool IsCreateFilesWhenUncFolder
        {
            get
            {
                return (int)GetValue("IsCreateFilesWhenUncFolder", 0) != 0;
            }
            set
            {
                SetValue("IsCreateFilesWhenUncFolder", value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        // コピー・オープン後に閉じる
        public static bool IsAutoClose
        {
            get
            {
                return (int)GetValue("IsAutoClose", 0) != 0;
            }
            set
            {
                SetValue("IsAutoClose", value ? 1 : 0, RegistryValueKind.DWord);
            }
        }

        // 最初のファイル名の前の文字
        public static string FirstStartCharOfFiles
        {
            get
            {
                // Falls back to an empty string when unset; the cast needs a string value, which
                // the setter writes.
                return (string)GetValue("FirstStartCharOfFiles", string.Empty);
            }
            set
            {
                SetValue("FirstStartCharOfFiles", value, RegistryValueKind.String);
            }
        }

        // 最初のファイル名の後の文字
        public static string FirstEndCharOfFiles
        {
            get
            {
                return (string)GetValue("FirstEndCharOfFiles", string.Empty);
            }
            set
            {
                SetValue("FirstEndCharOfFiles", value, RegistryValueKind.String);
            }
        }

        // 2つ目以降のファイル名の前の文字
        public static string SecondStartCharOfFiles
        {
            get
            {
                return (string)GetValue("SecondStartCharOfFiles", string.Empty);
            }
            set
            {
                SetValue("SecondStartCharOfFiles", value, RegistryValueKind.String);
            }
        }

        // 2つ目以降のファイル名の後の文字
        public static string SecondEndCharOfFiles
        {
            get
            {
                return (string)GetValue("SecondEndCharOfFiles", string.Empty);
            }
            set
            {
                SetValue("SecondEndCharOfFiles", value, RegistryValueKind.String);
            }
        }

        // 貼り付け時に削除する文字の正規表現
        public static string RemoveCharByRegex
        {
            get
            {
                return (string)GetValue("RemoveCharByRegex", string.Empty);
            }
            set
            {
                SetValue("RemoveCharByRegex", value, RegistryValueKind.String);
            }
        }

        // 値を読む (値がなければ既定値)
        private static object GetValue(string name, object defaultValue)
        {
            // OpenSubKey opens the key read-only and returns null when it does not exist yet, as
            // before any setting is saved.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
            {
                if (key == null)
                {
                    return defaultValue;
                }
                // Returns defaultValue when the key exists but this value name does not.
                return key.GetValue(name, defaultValue);
            }
        }

        // 値を書く
        private static void SetValue(string name, object value, RegistryValueKind kind)
        {
            // CreateSubKey opens the key for writing and creates it first when it is absent, so
            // the first save on a fresh account succeeds.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
            {
                key.SetValue(name, value, kind);
            }
        }
    }
}
