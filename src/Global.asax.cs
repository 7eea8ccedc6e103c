/*
 * Prepares every request before a page runs. It sets the thread's culture and UI culture to one
 * shared, read-only Slovak culture with a fixed short date pattern. It then rewrites paths that
 * match the friendly-URL pattern to Article.aspx or Page.aspx, passing the captured name as an
 * encoded alias parameter.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Text.RegularExpressions;

namespace simpleBlog
{
    public class Global : System.Web.HttpApplication
    {
        // sk-SK s kratkym datumom ako ho dava Windows (30. 4. 2010 12:36:00),
        // Engine.getCalendar a Forum.aspx ho takto parsuju; Mono dava 30.04.2010
        private static readonly CultureInfo culture = createCulture();

        private static CultureInfo createCulture()
        {
            CultureInfo c = (CultureInfo)new CultureInfo("sk-SK").Clone();
            c.DateTimeFormat.ShortDatePattern = "d. M. yyyy";
            // ReadOnly makes the shared instance unchangeable, since every request thread is given
            // this same object.
            return CultureInfo.ReadOnly(c);
        }

        // /article/{alias}.aspx a /page/{alias}.aspx
        private static readonly Regex friendlyUrl = new Regex(@"^~/(article|page)/([^/]+)\.aspx$", RegexOptions.IgnoreCase);

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            HttpContext context = HttpContext.Current;
            Match m = friendlyUrl.Match(context.Request.AppRelativeCurrentExecutionFilePath);
            if (m.Success)
            {
                string page = (m.Groups[1].Value.ToLower() == "article") ? "~/Article.aspx" : "~/Page.aspx";
                string query = "alias=" + HttpUtility.UrlEncode(m.Groups[2].Value);

                // povodny query string (napr. ?delcom=) ostava za aliasom
                string rest = context.Request.Url.Query.TrimStart('?');
                // For example, ~/article/hello.aspx?delcom=5 is rewritten to ~/Article.aspx with
                // the query alias=hello&delcom=5.
                if (rest != "") query += "&" + rest;

                context.RewritePath(page, String.Empty, query);
            }
        }
    }
}
