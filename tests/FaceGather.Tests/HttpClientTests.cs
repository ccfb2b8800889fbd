/*
 * Checks how HttpClient picks its encoding: from the charset in the response's Content-Type, or,
 * when the header has none, from the page's meta declaration.
 */
using System;
using System.Text;
using DataAccess;
using Xunit;

namespace FaceGather.Tests
{
    public class HttpClientTests
    {
        [Fact]
        public void ReadsAPageInTheCharsetOfItsContentType()
        {
            Encoding big5 = Encoding.GetEncoding("big5");
            using (LocalServer server = new LocalServer(path =>
                Tuple.Create("text/html; charset=big5", big5.GetBytes("<p>表情</p>"))))
            {
                HttpClient hc = new HttpClient(server.Url + "page.html");
                Assert.Equal("<p>表情</p>", hc.GetString());
                // Encodings are compared by WebName so that the test does not depend on which
                // Encoding instance is returned.
                Assert.Equal(big5.WebName, hc.CurrentEncoding.WebName);
            }
        }

        [Fact]
        public void ReadsAPageInTheCharsetItsMetaDeclares()
        {
            Encoding gb2312 = Encoding.GetEncoding("gb2312");
            string page = "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=gb2312\"><p>表情</p>";
            // The header names no charset here, so only the meta tag can give gb2312.
            using (LocalServer server = new LocalServer(path => Tuple.Create("text/html", gb2312.GetBytes(page))))
            {
                HttpClient hc = new HttpClient(server.Url + "page.html");
                Assert.Equal(page, hc.GetString());
                Assert.Equal(gb2312.WebName, hc.CurrentEncoding.WebName);
            }
        }
    }
}
