/*
 * Holds a cookie collection and a referer string as plain settable properties; both start null,
 * and nothing here fills them.
 */
using System.Net;

namespace DataAccess
{
    public class HttpClientContext
    {
        private CookieCollection cookies = null;
        private string referer = null;

        public CookieCollection Cookies
        {
            get { return cookies; }
            set { cookies = value; }
        }

        public string Referer
        {
            get { return referer; }
            set { referer = value; }
        }
    }
}
