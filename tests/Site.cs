/*
 * Runs the site under test for the "site" collection. The constructor starts start.sh with a new
 * temporary database path and polls the front page until it answers, and Dispose stops the process
 * and deletes the database files. SiteCollection makes xUnit build one Site before that
 * collection's first test and dispose it after the last. Browser keeps a visitor's cookies, last
 * page and address, and builds Web Forms posts from that page's form, hidden fields and named
 * inputs. Each Post, Name or Value call therefore reads the page that the previous request
 * returned.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace SiteTests
{
    // Starts the site as start.sh does, on a fresh database made from db/*.sql, and stops it.
    public class Site : IDisposable
    {
        public const string Url = "http://127.0.0.1:8080/";
        /// <summary>
        /// Set once, when the class is first used.
        /// </summary>
        public static readonly string Root = FindRoot();
        public static readonly string MailFolder = "/tmp/simpleBlog-mail";
        readonly Process process;
        /// <summary>
        /// A new name per Site keeps runs apart, and Dispose deletes every file whose name begins
        /// with it.
        /// </summary>
        readonly string database = Path.Combine(Path.GetTempPath(), "simpleBlog-test-" + Guid.NewGuid() + ".db");

        public Site()
        {
            var start = new ProcessStartInfo("bash", "start.sh") { WorkingDirectory = Root };
            // start.sh receives the database path through the DB environment variable.
            start.Environment["DB"] = database;
            process = Process.Start(start);
            var client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
            // Polls once a second until the front page answers 200 OK. A failed request throws
            // AggregateException from .Result and is ignored, and any other status simply retries.
            // Waiting ends with an exception once the process has exited or four minutes have
            // passed.
            for (var waited = Stopwatch.StartNew(); ; Thread.Sleep(1000))
            {
                try
                {
                    if (client.GetAsync(Url + "Default.aspx").Result.StatusCode == HttpStatusCode.OK)
                        return;
                }
                catch (AggregateException) { }
                if (process.HasExited || waited.Elapsed > TimeSpan.FromMinutes(4))
                    throw new Exception("the site did not start");
            }
        }

        public void Dispose()
        {
            // WaitForExit here waits only for the kill command. The next line then waits up to 30
            // seconds for the site itself.
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit(30000);
            foreach (var file in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(database) + "*"))
                File.Delete(file);
        }

        // Connections open from the site to the database stand-in on 127.0.0.1:1433.
        public static int DatabaseConnections()
        {
            // Split on spaces, a /proc/net/tcp line has the remote address in its third field and
            // the state in its fourth, where 01 means established. The header line fails both
            // tests.
            return File.ReadLines("/proc/net/tcp").Count(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries) is var f && f[2] == "0100007F:0599" && f[3] == "01");
        }

        static string FindRoot()
        {
            var dir = AppContext.BaseDirectory;
            // Climbs one folder at a time from the test binaries. Trimming the slash makes
            // GetDirectoryName return the parent rather than the same folder.
            while (!File.Exists(Path.Combine(dir, "start.sh")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    // A browser's session: cookies, the last page, Web Forms postbacks with its hidden fields.
    public class Browser
    {
        readonly HttpClient client;
        public readonly CookieContainer Cookies = new CookieContainer();
        public string Html;
        public Uri Address;

        public Browser()
        {
            // The handler shares Cookies, so session and login cookies from any reply go with
            // every later request.
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { Timeout = TimeSpan.FromSeconds(120) };
        }

        public string Get(string path)
        {
            // Paths resolve against the site URL, and a leading / starts from the root. The
            // Referer is the last page's address, which is null on the first request.
            var request = new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(Site.Url), path));
            request.Headers.Referrer = Address;
            return Read(client.SendAsync(request).Result);
        }

        // Posts the page's form back; fields are named by the end of their UniqueID.
        public string Post(string eventTarget = "", string eventArgument = "", params (string name, string value)[] fields)
        {
            return Read(client.PostAsync(Action(), new FormUrlEncodedContent(Form(eventTarget, eventArgument, fields))).Result);
        }

        /// <summary>
        /// Sends the same fields as Post, each as a multipart part, plus the file under the full
        /// name of the field ending in fileField.
        /// </summary>
        public string Upload(string fileField, string fileName, byte[] data, params (string name, string value)[] fields)
        {
            var content = new MultipartFormDataContent();
            foreach (var field in Form("", "", fields))
                content.Add(new StringContent(field.Value), field.Key);
            content.Add(new ByteArrayContent(data), Name(fileField), fileName);
            return Read(client.PostAsync(Action(), content).Result);
        }

        public void Login(string user, string password)
        {
            Get("Login.aspx");
            Post("", "", ("UserName", user), ("Password", password), ("LoginButton", "Login"));
        }

        public string Name(string end)
        {
            // Finds a full name either in a name attribute or in a __doPostBack call quoted with '
            // or &#39;. The name must end in $ followed by end, so "InsertButton" finds
            // "A$B$InsertButton". A missing field fails the test.
            var match = Regex.Match(Html, "(?:name=\"|__doPostBack\\((?:'|&#39;))([^\"'&]*\\$" + Regex.Escape(end) + ")[\"'&]");
            Assert.True(match.Success, "no field " + end + " on " + Address);
            return match.Groups[1].Value;
        }

        public string Value(string end)
        {
            // Gives the decoded value attribute of the input whose name ends in $ and end, or an
            // empty string if there is none.
            var input = Regex.Match(Html, "<input [^>]*name=\"[^\"]*\\$" + Regex.Escape(end) + "\"[^>]*>").Value;
            return WebUtility.HtmlDecode(Regex.Match(input, " value=\"([^\"]*)\"").Groups[1].Value);
        }

        Dictionary<string, string> Form(string eventTarget, string eventArgument, (string name, string value)[] fields)
        {
            var form = new Dictionary<string, string>();
            // Copies each hidden field whose name is two underscores and capitals, decoded from
            // HTML. The regex expects the attributes in the order type, name, id, value. The event
            // fields are then set anew.
            foreach (Match hidden in Regex.Matches(Html, "<input type=\"hidden\" name=\"(__[A-Z]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
                form[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
            form["__EVENTTARGET"] = eventTarget;
            form["__EVENTARGUMENT"] = eventArgument;
            foreach (var field in fields)
                if (field.name.EndsWith(".x"))
                    form[Name(field.name[..^2]) + ".x"] = form[Name(field.name[..^2]) + ".y"] = field.value;
                else
                    form[Name(field.name)] = field.value;
            return form;
        }

        Uri Action()
        {
            // An empty action resolves to the current address.
            var action = WebUtility.HtmlDecode(Regex.Match(Html, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
            return new Uri(Address, action);
        }

        string Read(HttpResponseMessage response)
        {
            // Holds the final URI after any redirects, so relative actions and links resolve from
            // where the response came.
            Address = response.RequestMessage.RequestUri;
            Html = response.Content.ReadAsStringAsync().Result;
            return Html;
        }
    }
}
