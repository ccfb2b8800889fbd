/*
 * Checks DownLoader's static helpers: which URLs count as pictures, which image format a file name
 * maps to, and that a download into a folder returns the saved path without overwriting a file
 * already there.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using DataAccess;
using Xunit;

namespace FaceGather.Tests
{
    public class DownLoaderTests
    {
        [Fact]
        public void IsValidImgFileWantsAnHttpUrlEndingInAPictureType()
        {
            Assert.True(DownLoader.isValidImgFile("http://127.0.0.1/img/a.GIF"));
            Assert.True(DownLoader.isValidImgFile("https://127.0.0.1/a.jpeg"));
            Assert.False(DownLoader.isValidImgFile("ftp://127.0.0.1/a.png"));
            Assert.False(DownLoader.isValidImgFile("http://127.0.0.1/a.html"));
            // A string shorter than the scheme must give false rather than throw.
            Assert.False(DownLoader.isValidImgFile("htt"));
        }

        [Fact]
        public void GetImgFormatGoesByTheExtension()
        {
            Assert.Equal(ImageFormat.Jpeg, DownLoader.GetImgFormat("face.JPG"));
            Assert.Equal(ImageFormat.Jpeg, DownLoader.GetImgFormat("face.jpeg"));
            Assert.Equal(ImageFormat.Png, DownLoader.GetImgFormat("a.b.png"));
            // A bare "ico" with no dot still maps by its ending.
            Assert.Equal(ImageFormat.Icon, DownLoader.GetImgFormat("ico"));
            ImageFormat unknown = DownLoader.GetImgFormat("face.txt");
            // An unknown extension only has to differ from the known formats, so it is compared by
            // Guid.
            Assert.NotEqual(ImageFormat.Jpeg.Guid, unknown.Guid);
            Assert.NotEqual(ImageFormat.Png.Guid, unknown.Guid);
        }

        [Fact]
        public void DownloadPicKeepsAnExistingFile()
        {
            string folder = Private.NewFolder() + "/";
            File.WriteAllText(folder + "smile.gif", "old");
            // The server answers every path with "new", so finding "old" afterwards shows the file
            // was left alone.
            using (LocalServer server = new LocalServer(path => Tuple.Create("image/gif", Encoding.ASCII.GetBytes("new"))))
            {
                Assert.Equal(folder + "smile.gif", DownLoader.DownloadPic(server.Url + "img/smile.gif", folder));
                Assert.Equal("old", File.ReadAllText(folder + "smile.gif"));
            }
        }
    }
}
