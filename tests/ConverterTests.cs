/*
 * Checks path conversion. UncCreator maps a mapped-drive path to its share, passes UNC paths
 * through and returns empty for unknown input, and UrlCreator turns the result into a file URL.
 * xUnit builds a new instance for every test, so the Z: mapping is set again before each one.
 */
using System;
using Xunit;

namespace PathCreator
{
    public class ConverterTests
    {
        private UncCreator uncCreator = new UncCreator();
        private UrlCreator urlCreator = new UrlCreator();

        public ConverterTests()
        {
            // net use の代わり (stubs/netpath.c が読む)
            Environment.SetEnvironmentVariable("NET_USE", @"Z:=\\srv\share");
        }

        // MainWindow と同じく、UNCパスがあればそこからURLを作る
        private string GetUrl(string path, bool isAddLtGt)
        {
            string uncPath = this.uncCreator.GetPath(path, false);
            return this.urlCreator.GetPath(uncPath.Length > 0 ? uncPath : path, isAddLtGt);
        }

        [Fact]
        public void MappedDriveBecomesUncPath()
        {
            Assert.Equal(@"\\srv\share\docs\a.txt", this.uncCreator.GetPath(@"Z:\docs\a.txt", false));
            Assert.Equal(@"<\\srv\share\docs\a.txt>", this.uncCreator.GetPath(@"Z:\docs\a.txt", true));
            // 貼り付けた "<...>" と改行は取り除く
            Assert.Equal(@"\\srv\share\docs\a.txt", this.uncCreator.GetPath("<Z:\\docs\\a.txt>\r\n", false));
        }

        [Fact]
        public void UncPathPassesAndUnknownPathGivesEmpty()
        {
            Assert.Equal(@"\\nas\docs\b.txt", this.uncCreator.GetPath(@"\\nas\docs\b.txt", false));
            // Y: has no mapping, so the result is empty even when brackets are requested.
            Assert.Equal(string.Empty, this.uncCreator.GetPath(@"Y:\docs\a.txt", true));
            Assert.Equal(string.Empty, this.uncCreator.GetPath(string.Empty, true));
        }

        [Fact]
        public void UrlIsBuiltFromUncPath()
        {
            Assert.Equal("file://srv/share/docs/a.txt", this.GetUrl(@"Z:\docs\a.txt", false));
            Assert.Equal("<file://srv/share/docs/a.txt>", this.GetUrl(@"Z:\docs\a.txt", true));
        }

        [Fact]
        public void LocalPathGivesUnescapedFileUrl()
        {
            // Spaces and non-ASCII characters stay as typed and are not percent-encoded.
            Assert.Equal("file:///tmp/資料 1/a.txt", this.GetUrl("/tmp/資料 1/a.txt", false));
        }
    }
}
