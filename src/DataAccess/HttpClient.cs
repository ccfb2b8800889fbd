/*
 * Downloads the page at one URL and decodes it as text. GetString reads the whole body into memory
 * and takes the charset from the response's Content-Type, then from a declaration in the body,
 * then falls back to UTF-8. The encoding it chose stays in CurrentEncoding until the next call.
 */
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace DataAccess
{
    /// <summary>
    /// Fetches one URL. CurrentEncoding is the encoding the last GetString used: the charset of
    /// the response's Content-Type, else the charset the page declares, else UTF-8.
    /// </summary>
    public class HttpClient
    {
        private string url;
        private Encoding currentEncoding = Encoding.UTF8;

        public HttpClient(string url)
        {
            this.url = url;
        }

        public Encoding CurrentEncoding
        {
            get { return currentEncoding; }
        }

        public string GetString()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (MemoryStream ms = new MemoryStream())
            {
                response.GetResponseStream().CopyTo(ms);
                byte[] data = ms.ToArray();
                string charset = GetCharset(response.ContentType);
                if (string.IsNullOrEmpty(charset))
                    charset = GetCharset(Encoding.ASCII.GetString(data));
                currentEncoding = string.IsNullOrEmpty(charset) ? Encoding.UTF8 : Encoding.GetEncoding(charset);
                return currentEncoding.GetString(data);
            }
        }

        private static string GetCharset(string text)
        {
            // Captures the name after "charset=", so "text/html; charset=big5" gives "big5".
            Match m = Regex.Match(text ?? "", "charset\\s*=\\s*[\"']?([\\w-]+)", RegexOptions.IgnoreCase);
            return m.Success ? m.Groups[1].Value : null;
        }
    }
}
