/*
 * Drives the running web application over HTTP the way a browser would. One HttpClient with a
 * cookie container keeps cookies across calls. Get loads a page and records its URL and HTML. Post
 * rebuilds the form from that HTML, applies the overrides and submits it to the form's action,
 * resolved against the recorded URL. Click, Column, Value and Alerted all work on the HTML from
 * the last call, so a Get must come before any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace RptInputData.Tests
{
    /// <summary>Drives the started application's pages as a browser does: its own session, GETs and postbacks.</summary>
    public class Browser
    {
        /// <summary>
        /// Paths are appended by plain concatenation, so the base must end with a slash.
        /// </summary>
        public static readonly string Base = Environment.GetEnvironmentVariable("RPID_URL") ?? "http://127.0.0.1:8080/FrmRptInputData_tsbRptInputDataM/";
        /// <summary>
        /// Cookies the application sets stay with this instance, so state tied to them carries over
        /// from one request to the next; a new Browser starts without them.
        /// </summary>
        private readonly HttpClient _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        private Uri _url;
        public string Html { get; private set; }

        public string Get(string pPath)
        {
            _url = new Uri(Base + pPath);
            return Html = _client.GetStringAsync(_url).Result;
        }

        /// <summary>Posts the form's enabled fields, with the given name/value pairs changed.</summary>
        public string Post(params string[] pValues)
        {
            var form = new Dictionary<string, string>();
            // Submit buttons are left out unless they are named in the overrides. Hidden inputs
            // are sent again, which a WebForms postback needs. A missing name or value attribute
            // becomes "".
            foreach (Match m in Regex.Matches(Html, "<input ([^>]*)>"))
                if (!m.Value.Contains("type=\"submit\"") && !m.Value.Contains("disabled"))
                    form[Attr(m.Value, "name")] = Attr(m.Value, "value");
            // Takes the first option written as "<option selected"; a list with no such option
            // posts "". Only tags whose name attribute comes first are matched.
            foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\"([^>]*)>(.*?)</select>", RegexOptions.Singleline))
                if (!m.Groups[2].Value.Contains("disabled") && !m.Groups[2].Value.Contains("aspNetDisabled"))
                    form[m.Groups[1].Value] = Attr(Regex.Match(m.Groups[3].Value, "<option selected[^>]*>").Value, "value");
            // pValues holds name/value pairs in turn, and they replace what was read from the
            // page. An odd count throws.
            for (int i = 0; i < pValues.Length; i += 2)
                form[pValues[i]] = pValues[i + 1];
            // The action attribute is HTML-encoded in the markup, so it is decoded before it is
            // resolved; the result becomes the base for the next Post.
            _url = new Uri(_url, WebUtility.HtmlDecode(Attr(Regex.Match(Html, "<form [^>]*>").Value, "action")));
            return Html = _client.PostAsync(_url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        public string Click(string pButton, params string[] pValues)
        {
            // "x" stands for any non-empty value: naming the button is enough for it to count as
            // the one that was clicked.
            return Post(pValues.Concat(new[] { pButton, "x" }).ToArray());
        }

        /// <summary>The text of a grid's labels or cells with this ID, row by row.</summary>
        public string Column(string pID)
        {
            // Matches row control IDs such as GridView1_ctl03_lblSetupStats_1 and takes the text
            // up to the next tag. An empty grid gives "".
            return string.Join(" ", Regex.Matches(Html, "id=\"GridView1_ctl\\d+_" + pID + "_\\d+\"[^>]*>([^<]*)<").Cast<Match>().Select(m => m.Groups[1].Value));
        }

        /// <summary>The value of the input or the selected option of the list with this ID.</summary>
        public string Value(string pID)
        {
            Match list = Regex.Match(Html, "<select [^>]*id=\"" + pID + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            return Attr(list.Success ? Regex.Match(list.Groups[1].Value, "<option selected[^>]*>").Value : Regex.Match(Html, "<input [^>]*id=\"" + pID + "\"[^>]*>").Value, "value");
        }

        public bool Alerted(string pMessage)
        {
            return Html.Contains("alert('" + pMessage + "');");
        }

        private static string Attr(string pTag, string pName)
        {
            // The leading space stops a name from matching the tail of a longer attribute, for
            // example value inside another attribute. A missing attribute gives "".
            return WebUtility.HtmlDecode(Regex.Match(pTag, " " + pName + "=\"([^\"]*)\"").Groups[1].Value);
        }
    }
}
