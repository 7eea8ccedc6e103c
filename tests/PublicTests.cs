/*
 * Drives the public pages of the running site through Browser sessions and checks the returned
 * HTML against the sample data. The pages covered are listings, filters, paging, voting, articles,
 * comments, the forum, contact mail, RSS, the editor link list and login. Every test is in the
 * "site" collection, so all of them share one running site and one database, and a post, vote or
 * hit written by one test stays visible to the others. Results are read with regular expressions
 * over the markup. Sum answers the arithmetic question that a form shows, and Matches collects
 * first capture groups.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace SiteTests
{
    // The visitor's jobs, on the sample data of db/sample-data.sql.
    [Collection("site")]
    public class PublicTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test starts with a
        /// session that has no cookies. A test that needs a second identity creates another
        /// Browser.
        /// </summary>
        readonly Browser browser = new Browser();

        /// <summary>
        /// Takes the number that directly follows _captcha1"&gt; and the one after _captcha2"&gt;,
        /// adds them and returns the result as text; for 3 and 4 it returns "7". A page that lacks
        /// either number leaves an empty capture, and int.Parse then throws.
        /// </summary>
        static string Sum(string html)
        {
            return (int.Parse(Regex.Match(html, "_captcha1\">(\\d+)<").Groups[1].Value) + int.Parse(Regex.Match(html, "_captcha2\">(\\d+)<").Groups[1].Value)).ToString();
        }

        /// <summary>
        /// Returns the first capture group of every match of pattern, in page order. An empty array
        /// means nothing matched.
        /// </summary>
        static string[] Matches(string html, string pattern)
        {
            return Regex.Matches(html, pattern).Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void ListingShowsTheNewestActivePostsWithTheirDetails()
        {
            var html = browser.Get("Default.aspx");
            // Uses a separate HttpClient without the session cookies, because Browser.Get returns
            // only the body and not the Content-Type charset.
            Assert.Equal("utf-8", new HttpClient().GetAsync(Site.Url + "Default.aspx").Result.Content.Headers.ContentType.CharSet);
            // Each listed post has its title as an article link inside an h2, so counting those
            // links counts posts.
            Assert.Equal(5, Matches(html, "<h2><a href=\"article/([^\"]+)\\.aspx\"").Length);
            Assert.Contains("<a href=\"article/aktualizacie-ovladacov.aspx\">Aktualizácie ovládačov</a>", html);
            Assert.DoesNotContain("rozpracovany-clanok", html);
            Assert.Contains("Kategória: Návody", html);
            Assert.Contains("href=\"Default.aspx?author=Peter\">Peter</a>", html);
            // Tags are listed in order and separated by a comma, and each links to its tag filter
            // by number.
            Assert.Contains("<a href=\"Default.aspx?tag=1\">windows</a>, <a href=\"Default.aspx?tag=2\">tipy</a>", html);
            // Page numbers start at 0, so this link leads to the next, older page.
            Assert.Contains("href=\"Default.aspx?page=1\"", html);
            // Counts established database connections before and after twenty more page loads.
            // Allowing at most five more catches pages that open a connection on every request and
            // keep it.
            var open = Site.DatabaseConnections();
            for (int i = 0; i < 20; i++)
                browser.Get("Default.aspx");
            Assert.InRange(Site.DatabaseConnections(), 0, open + 5);
        }

        [Fact]
        public void ListingFiltersAndPages()
        {
            // id filters by category, so every "Kategória: X |" label must read Návody. The lazy
            // capture stops before the space and the bar.
            Assert.All(Matches(browser.Get("Default.aspx?id=2"), "Kategória: ([^|<]+?) \\|"), c => Assert.Equal("Návody", c));
            Assert.Equal(new[] { "hry-cez-zimne-vecery" }, Matches(browser.Get("Default.aspx?tag=6"), "<h2><a href=\"article/([^\"]+)\\.aspx\""));
            // Reads the text of each link whose markup ends in _authorLink_ and a number.
            Assert.All(Matches(browser.Get("Default.aspx?author=Admin"), "_authorLink_\\d+\" href=\"[^\"]+\">([^<]+)<"), a => Assert.Equal("Admin", a));
            // top=hits and top=comment reorder the listing; in the sample data the same post leads
            // both orders.
            Assert.Equal("ako-vycistit-disk-c", Matches(browser.Get("Default.aspx?top=hits"), "<h2><a href=\"article/([^\"]+)\\.aspx\"")[0]);
            Assert.Equal("ako-vycistit-disk-c", Matches(browser.Get("Default.aspx?top=comment"), "<h2><a href=\"article/([^\"]+)\\.aspx\"")[0]);
            // Splitting at each article heading gives one chunk per post, after the page head that
            // Skip drops. The text of each post up to its first closing paragraph must hold a
            // custom=lifestyle link.
            Assert.All(Regex.Split(browser.Get("Default.aspx?custom=lifestyle"), "<h2><a href=\"article/").Skip(1), post => Assert.Contains("custom=lifestyle\">", post.Substring(0, post.IndexOf("</p>"))));
            browser.Get("Default.aspx?id=abc");
            // Address is the final request URI after redirects, so an id that is not a number ends
            // on the front page with no query.
            Assert.Equal("/Default.aspx", browser.Address.PathAndQuery);

            var older = browser.Get("Default.aspx?page=1");
            Assert.Equal(5, Matches(older, "<h2><a href=\"article/([^\"]+)\\.aspx\"").Length);
            Assert.Contains("vitajte-na-blogu", older);
            Assert.Contains("href=\"Default.aspx?page=0\"", older);
            // Paging links keep the active filter, with & written as &amp; inside the attribute.
            Assert.Contains("href=\"Default.aspx?page=0&amp;id=2\"", browser.Get("Default.aspx?page=1&id=2"));
            Assert.Contains("href=\"Default.aspx?page=0&amp;tag=1\"", browser.Get("Default.aspx?page=1&tag=1"));
        }

        [Fact]
        public void VotingStoresTheVoteOncePerCookie()
        {
            var html = browser.Get("Default.aspx?tag=5");
            // Takes the postback target of the rating control for the first post listed under tag
            // 5, from its link that votes 4, along with that post's vote count.
            var rating = Regex.Match(html, "__doPostBack\\('([^']*Rating1)','4'\\)").Groups[1].Value;
            var votes = int.Parse(Regex.Match(html, "_ratingVotes_0\">(\\d+)<").Groups[1].Value);
            // Posts the vote as a postback with argument 4, and the reply must show one more vote.
            browser.Post(rating, "4");
            Assert.Contains("_ratingVotes_0\">" + (votes + 1) + "<", browser.Html);
            // A fresh load in the same session keeps the new count but no longer offers the vote
            // link, so the cookie stops a second vote.
            var again = browser.Get("Default.aspx?tag=5");
            Assert.Contains("_ratingVotes_0\">" + (votes + 1) + "<", again);
            Assert.DoesNotContain("__doPostBack('" + rating + "'", again);
            // A new Browser has no cookies and is offered the vote link again.
            Assert.Contains("__doPostBack('" + rating + "'", new Browser().Get("Default.aspx?tag=5"));
        }

        [Fact]
        public void ArticleShowsThePostAndCountsHits()
        {
            // The hit ranking before the visits, as slugs in order.
            var hits = Matches(browser.Get("Default.aspx?top=hits"), "<h2><a href=\"article/([^\"]+)\\.aspx\"");
            var html = browser.Get("article/co-prinesie-rok-2026.aspx");
            Assert.Contains("Čo prinesie rok 2026", html);
            Assert.Contains("Nové verzie, nové funkcie", html);
            // Tag links on an article page sit under the article/ folder, hence the ../ prefix.
            Assert.Contains("href=\"../Default.aspx?tag=", html);
            // The visits go to Article.aspx?id=7, and the assertion after them expects this slug
            // to move up, so id 7 and the slug name the same post.
            for (int i = 0; i < 15; i++)
                browser.Get("Article.aspx?id=7");
            var after = Matches(browser.Get("Default.aspx?top=hits"), "<h2><a href=\"article/([^\"]+)\\.aspx\"");
            // A smaller index is a higher place in the hit ranking.
            Assert.True(Array.IndexOf(after, "co-prinesie-rok-2026") < Array.IndexOf(hits, "co-prinesie-rok-2026"));
            browser.Get("article/no-such-post.aspx");
            Assert.EndsWith("/Default.aspx", browser.Address.AbsolutePath);
        }

        [Fact]
        public void CommentNeedsTheRightSumAndShowsLinks()
        {
            var html = browser.Get("article/windows-na-cestach.aspx");
            // The button is sent as a plain form field here. The later posts name it as the event
            // target instead, and Name finds it through its __doPostBack link.
            browser.Post("", "", ("nameTextBox", "Eva"), ("textTextBox", "Zlý súčet"), ("captcha", "999"), ("InsertButton", ""));
            Assert.DoesNotContain("Zlý súčet", browser.Get("article/windows-na-cestach.aspx"));
            // a session that ran out before the post
            var expired = new Browser { Html = browser.Html, Address = browser.Address };
            // The copy has the page and its hidden fields but none of the session cookies. A
            // correct sum must still be refused, and the reply shows the article again.
            expired.Post(browser.Name("InsertButton"), "", ("nameTextBox", "Eva"), ("textTextBox", "Bez relácie"), ("captcha", Sum(browser.Html)));
            Assert.Contains("titleLabel\">Windows na cestách<", expired.Html);
            browser.Post(browser.Name("InsertButton"), "", ("nameTextBox", "Eva"), ("emailTextBox", "eva@example.com"), ("textTextBox", "Pozri 100% [url=example.org/tipy]tipy[/url]"), ("captcha", Sum(browser.Html)));
            html = browser.Get("article/windows-na-cestach.aspx");
            Assert.Matches("1\\. <strong>Eva</strong>", html);
            Assert.Contains("Pozri 100% <a target=\"_blank\" href=\"http://example.org/tipy\">tipy</a>", html);
            Assert.DoesNotContain("Bez relácie", html);
            // The same comment shows a second time as link text, with the tag reduced to its inner
            // text and " ... " appended.
            Assert.Contains(">Pozri 100% tipy ... </a>", html);
        }

        [Fact]
        public void OnlyAdminOrTheAuthorSeesTheCommentDeleteLink()
        {
            var html = browser.Get("article/bezpecne-hesla-v-praxi.aspx");
            Assert.DoesNotContain("delcom=", html);
            var admin = new Browser();
            admin.Login("Admin", "admin123");
            // Group 1 is the whole link as written in the HTML, and group 2 is the comment number.
            var link = Regex.Match(admin.Get("article/bezpecne-hesla-v-praxi.aspx"), "href=\"([^\"]*delcom=(\\d+)[^\"]*)\"");
            Assert.True(link.Success);
            // A bare delcom number, first from a visitor with no login and then from Admin, must
            // leave the comment in place. The "&" checked below shows that the real link carries
            // further parameters.
            browser.Get("Article.aspx?delcom=" + link.Groups[2].Value);
            admin.Get("Article.aspx?delcom=" + link.Groups[2].Value);
            Assert.Contains("delcom=" + link.Groups[2].Value + "&", admin.Get("article/bezpecne-hesla-v-praxi.aspx"));
            // The real link, decoded from &amp; and resolved against the page address, removes the
            // comment and with it its link.
            admin.Get(new Uri(admin.Address, WebUtility.HtmlDecode(link.Groups[1].Value)).ToString());
            Assert.DoesNotContain("delcom=" + link.Groups[2].Value + "&", admin.Get("article/bezpecne-hesla-v-praxi.aspx"));
        }

        [Fact]
        public void TextPageOpensByItsAlias()
        {
            var html = browser.Get("page/autori.aspx");
            Assert.Contains("titleLabel\">Autori<", html);
            Assert.Contains("Píšu pre vás Admin a Peter.", html);
        }

        [Fact]
        public void SidebarShowsMenuCategoriesTagCloudArchiveAndLatest()
        {
            var html = browser.Get("Default.aspx");
            Assert.Contains("href=\"page/autori.aspx\"", html);
            // The menu links text pages by alias, and this page must not be among them.
            Assert.DoesNotContain("page/stare-oznamy.aspx", html);
            Assert.Contains("href=\"Default.aspx?id=2\">Návody</a>", html);
            // Tag cloud classes grade tags from largest through medium to smallest.
            Assert.Contains("class=\"taglink largest\" href=\"Default.aspx?tag=1\">windows", html);
            Assert.Contains("class=\"taglink smallest\" href=\"Default.aspx?tag=6\">hry", html);
            Assert.Contains("class=\"taglink medium\" href=\"Default.aspx?tag=3\">", html);
            // Splits at each archive toggle image that is followed by a four digit year, giving
            // one chunk per year with the newest first. years[0] is the page before the archive.
            var years = Regex.Split(html, "alt=\"Otvoriť\" />(?=\\d{4})");
            Assert.StartsWith("2026", years[1]);
            // Newlines are removed so that the pattern can span lines. Months are written in
            // lowercase English, and each holds a nested list of post links rooted at /.
            Assert.Matches("^2025.*february<ul[^>]*><li><a href=\"/article/vitajte-na-blogu.aspx\"", years[2].Replace("\n", ""));
            Assert.Matches("april<ul[^>]*><li><a href=\"/article/pracovny-stol-a-pohodlie.aspx\"", years[1]);
            Assert.Contains("#com_", html);
            Assert.Contains("href=\"https://learn.microsoft.com\"", html);
            // An anonymous visitor gets no admin menu.
            Assert.DoesNotContain("Admin/User.aspx", html);
        }

        [Fact]
        public void ForumListsTopicsAndTakesPostsInTheTopic()
        {
            var topics = browser.Get("Topic.aspx");
            Assert.Contains("href=\"Forum.aspx?id=2\"", topics);
            var html = browser.Get("Forum.aspx?id=1");
            Assert.Contains("10. february 2026 o 18:20", html);
            // Each post reads the button name and the question from the page that the last request
            // returned, so every sum is computed on freshly shown numbers. A wrong sum stores
            // nothing.
            browser.Post(browser.Name("InsertButton"), "", ("nameTextBox", "Jano"), ("textTextBox", "Zlá odpoveď"), ("captcha", "999"));
            Assert.DoesNotContain("Zlá odpoveď", browser.Get("Forum.aspx?id=1"));
            browser.Post(browser.Name("InsertButton"), "", ("nameTextBox", "Jano"), ("textTextBox", "Nová odpoveď"), ("captcha", Sum(browser.Html)));
            Assert.Contains("Nová odpoveď", browser.Get("Forum.aspx?id=1"));
            // The post belongs only to the topic it was written in.
            Assert.DoesNotContain("Nová odpoveď", browser.Get("Forum.aspx?id=2"));
            // The date is shown as the day, a dot and the lowercase English month name.
            Assert.Contains(DateTime.Now.Day + ". " + new[] { "january", "february", "march", "april", "may", "june", "july", "august", "september", "october", "november", "december" }[DateTime.Now.Month - 1], browser.Get("Forum.aspx?id=1"));
            browser.Get("Forum.aspx");
            // Forum.aspx without an id lands on the topic list.
            Assert.EndsWith("/Topic.aspx", browser.Address.AbsolutePath);
        }

        [Fact]
        public void OnlyAdminDeletesForumPosts()
        {
            var admin = new Browser();
            admin.Login("Admin", "admin123");
            // Only the admin's page has delete links, which carry delcom plus a key parameter.
            var link = Regex.Match(admin.Get("Forum.aspx?id=2"), "href=\"(/Forum.aspx\\?delcom=(\\d+)&amp;key=[^\"]+)\"");
            Assert.True(link.Success);
            var post = "delcom=" + link.Groups[2].Value + "&";
            Assert.DoesNotContain("delcom=", browser.Get("Forum.aspx?id=2"));
            // The visitor follows the full link with its key but is not logged in, so the post
            // stays.
            browser.Get(WebUtility.HtmlDecode(link.Groups[1].Value));
            // the address alone, as another site's page would load it
            admin.Get("/Forum.aspx?delcom=" + link.Groups[2].Value);
            Assert.Contains(post, admin.Get("Forum.aspx?id=2"));
            // Only Admin, following the full link with its key, removes the post.
            admin.Get(WebUtility.HtmlDecode(link.Groups[1].Value));
            Assert.DoesNotContain(post, admin.Get("Forum.aspx?id=2"));
        }

        [Fact]
        public void ContactFormMailsOnlyWithTheRightSum()
        {
            // Each sent mail is written as a file into MailFolder, so comparing file counts shows
            // whether anything was sent.
            Directory.CreateDirectory(Site.MailFolder);
            var before = Directory.GetFiles(Site.MailFolder).Length;
            browser.Get("WebForm8.aspx");
            // A name ending in .x makes Form send both .x and .y, the click coordinates of an
            // image button, so the post counts as a click on it.
            browser.Post("", "", ("subjectTextBox", "Otázka"), ("emailTextBox", "eva@example.com"), ("textTextBox", "Dobrý deň"), ("captcha", "999"), ("ImageButton1.x", "1"));
            Assert.Contains("Nesprávny súčet", browser.Html);
            var expired = new Browser { Html = browser.Html, Address = browser.Address };
            // Without session cookies even the right sum is refused.
            expired.Post("", "", ("subjectTextBox", "Otázka"), ("emailTextBox", "eva@example.com"), ("textTextBox", "Dobrý deň"), ("captcha", Sum(browser.Html)), ("ImageButton1.x", "1"));
            Assert.Contains("Nesprávny súčet", expired.Html);
            // An address without @ is refused even with the right sum.
            browser.Post("", "", ("subjectTextBox", "Otázka"), ("emailTextBox", "eva.example.com"), ("textTextBox", "Dobrý deň"), ("captcha", Sum(browser.Html)), ("ImageButton1.x", "1"));
            Assert.Contains("Nesprávny formát", browser.Html);
            Assert.Equal(before, Directory.GetFiles(Site.MailFolder).Length);
            browser.Post("", "", ("subjectTextBox", "Otázka z testu"), ("emailTextBox", "eva@example.com"), ("textTextBox", "Dobrý deň"), ("captcha", Sum(browser.Html)), ("ImageButton1.x", "1"));
            // After a successful send the form comes back empty.
            Assert.Equal("", browser.Value("subjectTextBox"));
            // The newest file by write time is the mail just sent.
            var mail = Directory.GetFiles(Site.MailFolder).OrderBy(File.GetLastWriteTime).Last();
            Assert.Equal(before + 1, Directory.GetFiles(Site.MailFolder).Length);
            Assert.Contains("To: blog@example.com", File.ReadAllText(mail));
        }

        [Fact]
        public void RssListsTheTenNewestActivePosts()
        {
            var rss = browser.Get("rss.aspx");
            Assert.Equal(10, Regex.Matches(rss, "<item>").Count);
            Assert.Contains("<title>Aktualizácie ovládačov</title>", rss);
            Assert.DoesNotContain("Rozpracovaný", rss);
            // A & in a title is escaped as &amp;.
            Assert.Contains("<title>Pracovný stôl &amp; pohodlie</title>", rss);
            // Parsing the feed as XML requires it to be well formed. The first link is the
            // channel's site root, and every later link is an item's Article.aspx?id= address,
            // untouched by the extra query parameters.
            var feed = System.Xml.Linq.XDocument.Parse(browser.Get("rss.aspx?zdroj=a&b=c"));
            Assert.Equal(Site.Url.TrimEnd('/'), feed.Descendants("link").First().Value);
            Assert.All(feed.Descendants("link").Skip(1), link => Assert.StartsWith(Site.Url + "Article.aspx?id=", link.Value));
        }

        [Fact]
        public void EditorListsLinks()
        {
            var links = browser.Get("listLinks.aspx");
            // The reply is a script that defines tinyMCELinkList, with site-relative article
            // links.
            Assert.StartsWith("var tinyMCELinkList = new Array([\"", links);
            Assert.Contains("\"/Article.aspx?id=7\"", links);
        }

        [Fact]
        public void LoginShowsTheAdminMenuAndRefusesAWrongPassword()
        {
            browser.Login("Admin", "zle-heslo");
            // A wrong password leaves the Login1 control on the page and gives no admin menu.
            Assert.Contains("Login1", browser.Html);
            Assert.DoesNotContain("Admin/User.aspx", browser.Html);
            // Enter in the password box posts back as its script names
            browser.Get("Login.aspx");
            // The handler quotes its target as &#39;. That target is posted with the credentials
            // and no LoginButton field.
            var enter = Regex.Match(browser.Html, "onkeydown=\"[^\"]*__doPostBack\\(&#39;([^&]*)&#39;").Groups[1].Value;
            browser.Post(enter, "", ("UserName", "Admin"), ("Password", "admin123"));
            Assert.Contains("Admin/User.aspx", browser.Get("Default.aspx"));
        }
    }
}
