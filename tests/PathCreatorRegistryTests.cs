/*
 * Runs the settings class against the real current-user registry key. It reads raw values back to
 * confirm how they are stored, and deletes the key to confirm the defaults. Both tests share and
 * change that key, so they leave settings behind.
 */
using System;
using Microsoft.Win32;
using Xunit;

namespace PathCreator
{
    public class PathCreatorRegistryTests
    {
        private const string KeyName = @"Software\PathCreator";

        [Fact]
        public void OptionsPersistInCurrentUserRegistry()
        {
            PathCreatorRegistry.IsAddLtGt = true;
            PathCreatorRegistry.WindowWidth = 640;
            PathCreatorRegistry.FirstStartCharOfFiles = "・";
            PathCreatorRegistry.RemoveCharByRegex = "^> ";

            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
            {
                // The flag is stored as the integer 1, and the width as a DWORD that reads back as
                // an int.
                Assert.Equal(1, key.GetValue("IsAddLtGt"));
                Assert.Equal(640, key.GetValue("WindowWidth"));
                Assert.Equal("・", key.GetValue("FirstStartCharOfFiles"));
                Assert.Equal("^> ", key.GetValue("RemoveCharByRegex"));
            }

            PathCreatorRegistry.IsAddLtGt = false;
            Assert.False(PathCreatorRegistry.IsAddLtGt);
        }

        [Fact]
        public void AbsentOptionsReadAsDefaults()
        {
            // 初回起動: キーがない
            Registry.CurrentUser.DeleteSubKeyTree(KeyName, false);
            Assert.Equal(0, PathCreatorRegistry.WindowWidth);
            Assert.False(PathCreatorRegistry.IsAutoClose);

            // キーはあるが値がない
            PathCreatorRegistry.IsAutoClose = true;
            Assert.True(PathCreatorRegistry.IsAutoClose);
            // This case uses GetValue's per-value default, not the branch for a missing key.
            Assert.Equal(string.Empty, PathCreatorRegistry.RemoveCharByRegex);
        }
    }
}
