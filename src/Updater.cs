/*
 * Returns the running assembly's version as a dotted string.
 */
using System;
using System.Reflection;

namespace PathCreator
{
    static class Updater
    {
        // アセンブリのバージョンを取得
        public static string GetVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
