/*
 * Drives the sites over HTTP the way the tests need. One Browser instance keeps a cookie jar and
 * the last page it fetched: its URL, raw body, content type and decoded text. Each Get, Post or
 * Click replaces that page and returns the same instance, so calls can be chained. Post builds its
 * form from the current Page, so it has to follow a request that returned that form. Click is Post
 * plus an image button's coordinates. Every request goes through Send, which handles redirects
 * itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace PSWShare.Tests
{
    /// <summary>
    /// Uses the sites the way a browser does: keeps the session cookie, follows redirects, and posts a page's
    /// form back with its hidden fields (__VIEWSTATE, __EVENTVALIDATION, ...) and the given inputs.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// One container for every request of this instance, so a new Browser always starts without
        /// a session.
        /// </summary>
        readonly CookieContainer cookies = new CookieContainer();
        /// <summary>
        /// Stays null until the first request. Get falls back to localhost when it is null, but
        /// Post resolves the form action against it with no fallback.
        /// </summary>
        public Uri Url;
        public string Page = string.Empty;
        public string ContentType = string.Empty;
        /// <summary>
        /// The raw response bytes, for answers that are not text, such as a PDF or an image.
        /// </summary>
        public byte[] Body;
        public string UserAgent = "Mozilla/5.0 (X11; Linux x86_64) Chrome/120.0";

        public Browser Get(string url)
        {
            return Send(new Uri(Url ?? new Uri("http://localhost/"), url), null);
        }

        /// <summary>Posts the current page's form with its hidden fields, overridden and extended by the inputs.</summary>
        public Browser Post(params string[] inputs)
        {
            NameValueCollection form = new NameValueCollection();
            // Only inputs written with type="hidden" in double quotes are picked up. Each one's
            // name and value become a field.
            foreach (Match input in Regex.Matches(Page, "<input[^>]*type=\"hidden\"[^>]*>"))
                form[Attribute(input.Value, "name")] = Attribute(input.Value, "value");
            // Inputs come as name, value pairs, so an odd count throws. The indexer replaces a
            // hidden field of the same name rather than adding a second value.
            for (int i = 0; i < inputs.Length; i += 2)
                form[inputs[i]] = inputs[i + 1];

            StringBuilder data = new StringBuilder();
            // Keys are written in the order they were first added. WebUtility.UrlEncode turns
            // spaces into '+'.
            foreach (string key in form)
                data.Append(data.Length > 0 ? "&" : "").Append(WebUtility.UrlEncode(key)).Append('=').Append(WebUtility.UrlEncode(form[key]));
            // Uses the first form that has an action attribute, decoded because attributes carry
            // entities such as &amp;. With no form, the empty action posts back to the current
            // Url.
            string action = WebUtility.HtmlDecode(Regex.Match(Page, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            return Send(new Uri(Url, action), Encoding.UTF8.GetBytes(data.ToString()));
        }

        /// <summary>Clicks an image button (its x/y coordinates are what the server looks for).</summary>
        public Browser Click(string imageButton, params string[] inputs)
        {
            List<string> all = new List<string>(inputs);
            // For example, Click("imgPageNextDtls") adds imgPageNextDtls.x=4 and
            // imgPageNextDtls.y=4 to the posted form.
            all.AddRange(new[] { imageButton + ".x", "4", imageButton + ".y", "4" });
            return Post(all.ToArray());
        }

        Browser Send(Uri url, byte[] data)
        {
            // After ten followed redirects, the next redirect response is kept as the page instead
            // of being followed.
            for (int redirects = 0; ; redirects++)
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.CookieContainer = cookies;
                // Redirects are followed by the loop below, so each hop uses this request's
                // settings and cookie container.
                request.AllowAutoRedirect = false;
                request.UserAgent = UserAgent;
                if (data != null)
                {
                    request.Method = "POST";
                    request.ContentType = "application/x-www-form-urlencoded";
                    using (Stream body = request.GetRequestStream())
                        body.Write(data, 0, data.Length);
                }
                HttpWebResponse response;
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException ex) when (ex.Response != null) { response = (HttpWebResponse)ex.Response; }
                using (response)
                {
                    string location = response.Headers["Location"];
                    // A 3xx answer with a Location header is followed. For example, a 302 to
                    // Error.aspx becomes a GET of Error.aspx.
                    if (location != null && (int)response.StatusCode / 100 == 3 && redirects < 10)
                    {
                        url = new Uri(url, location);
                        // Drops the body so that a redirect after a POST is fetched with GET.
                        data = null;
                        continue;
                    }
                    MemoryStream body = new MemoryStream();
                    response.GetResponseStream().CopyTo(body);
                    // Url changes only for the final page, so Post and relative Gets resolve
                    // against where the redirects ended.
                    Url = url;
                    Body = body.ToArray();
                    ContentType = response.ContentType ?? string.Empty;
                    // Always decoded as UTF-8, whatever charset the response declares.
                    Page = Encoding.UTF8.GetString(Body);
                    return this;
                }
            }
        }

        public string SessionID
        {
            // Needs a session cookie for the current Url; without one the indexer gives null and
            // reading Value throws.
            get { return cookies.GetCookies(Url)["ASP.NET_SessionId"].Value; }
        }

        /// <summary>The page's text as a user reads it: no tags, scripts or hidden fields.</summary>
        public string Text
        {
            get
            {
                // Scripts go first, because stripping tags alone would leave their code in the
                // text. Collapsing whitespace lets tests match phrases such as "1-10/12".
                string text = Regex.Replace(Page, "<script.*?</script>", " ", RegexOptions.Singleline);
                text = Regex.Replace(text, "<[^>]+>", " ");
                return Regex.Replace(WebUtility.HtmlDecode(text), "\\s+", " ");
            }
        }

        /// <summary>The value of an attribute of the element with the given id.</summary>
        public string ElementAttribute(string id, string attribute)
        {
            // Matches the first tag with exactly this id in double quotes, and gives null when
            // there is none.
            Match element = Regex.Match(Page, "<[^>]*\\bid=\"" + Regex.Escape(id) + "\"[^>]*>");
            return element.Success ? Attribute(element.Value, attribute) : null;
        }

        static string Attribute(string tag, string name)
        {
            // Reads only double-quoted values, HTML-decoded. A missing attribute gives null.
            Match value = Regex.Match(tag, "\\b" + name + "=\"([^\"]*)\"");
            return value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : null;
        }
    }
}
