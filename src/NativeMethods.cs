/*
 * Declares Win32 calls that test for a UNC path and turn a mapped network-drive path into UNC
 * form, plus the result struct and success code for that conversion.
 */
using System;
using System.Runtime.InteropServices;

namespace PathCreator
{
    internal static class NativeMethods
    {
        // UNCパスかどうかを判定
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool PathIsUNC(string pszPath);

        // ネットワークドライブのパスをUNCパスに変換
        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        internal static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, IntPtr lpBuffer, ref int lpBufferSize);

        /// <summary>
        /// Sequential Unicode layout lets the buffer filled by WNetGetUniversalName be marshalled
        /// to a struct holding a wide-string pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct UNIVERSAL_NAME_INFO
        {
            [MarshalAs(UnmanagedType.LPWStr)]
            internal string lpUniversalName;
        }

        internal enum ErrorNo
        {
            NO_ERROR = 0,
        }
    }
}
