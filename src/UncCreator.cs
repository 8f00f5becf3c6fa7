/*
 * Resolves a path to its UNC form through the Windows networking API. A path that is already UNC
 * is returned unchanged. Otherwise WNetGetUniversalName is called once with a one-byte buffer to
 * learn the size it needs, then again with a buffer of that size. Any failure yields an empty
 * string.
 */
using System;
using System.Runtime.InteropServices;

namespace PathCreator
{
    class UncCreator : Path2Path
    {
        protected override string ConvertPath(string filePath)
        {
            string uncPath = string.Empty;

            if (filePath == null || filePath.Length == 0)
            {
                return uncPath;
            }

            if (NativeMethods.PathIsUNC(filePath))
            {
                uncPath = filePath;
            }
            else
            {
                // The deliberately tiny first buffer is expected to fail with 234, which also
                // updates bufferSize to the size needed.
                int bufferSize = 1;
                IntPtr buffer = Marshal.AllocCoTaskMem(bufferSize);
                // Info level 1 asks for a UNIVERSAL_NAME_INFO structure.
                int result = NativeMethods.WNetGetUniversalName(filePath, 1, buffer, ref bufferSize);

                // bufferのメモリ解放
                Marshal.FreeCoTaskMem(buffer);

                switch (result)
                {
                    case 234: // The buffer is too small
                        IntPtr buffer2 = Marshal.AllocCoTaskMem(bufferSize);
                        result = NativeMethods.WNetGetUniversalName(filePath, 1, buffer2, ref bufferSize);

                        // The structure is read before buffer2 is freed, because the API writes
                        // the name string into that same buffer.
                        NativeMethods.UNIVERSAL_NAME_INFO uniNameInfo = (NativeMethods.UNIVERSAL_NAME_INFO)Marshal.PtrToStructure(buffer2, typeof(NativeMethods.UNIVERSAL_NAME_INFO));

                        // buffer2のメモリ解放
                        Marshal.FreeCoTaskMem(buffer2);

                        if (result == (int)NativeMethods.ErrorNo.NO_ERROR)
                        {
                            uncPath = uniNameInfo.lpUniversalName;
                        }
                        break;
                    // Local paths and unmapped drives give these codes; they, like any other code,
                    // leave uncPath empty.
                    case 1200: // Incorrect local device name
                    case 2250: // This network connection does not exist
                        break;
                }
            }

            return uncPath;
        }
    }
}
