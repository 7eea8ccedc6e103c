/*
 * Drives the blog's admin pages over HTTP as xUnit facts. The constructor gives each test a fresh
 * Browser signed in as Admin; the test then fills forms by field name, posts them, and checks the
 * returned HTML with regexes and string searches. Text decodes entities before matching, Tag finds
 * the field name of a tag's checkbox, and AddUser and SignIn create extra accounts and sign them
 * in, each in its own Browser. Tests work on rows they create or undo their own changes, and
 * sharing the "site" collection keeps them from running in parallel with the other tests in it.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace SiteTests
{
    // The administrator's jobs, each on rows of its own (sample rows stay as PublicTests expect them).
    [Collection("site")]
    public class AdminTests
    {
        /// <summary>
        /// xUnit builds a new instance for every fact, so each test starts with its own session and
        /// cookies.
        /// </summary>
        readonly Browser browser = new Browser();

        public AdminTests()
        {
            browser.Login("Admin", "admin123");
        }

        // The name end of the checkbox of a tag in a tags grid.
        static string Tag(string html, string title)
        {
            // The group starts after a $, so a checkbox named ...$GridView1$ctl03$tagChecked whose
            // label reads title yields GridView1$ctl03$tagChecked; a title that is not in the grid
            // yields an empty string.
            return Regex.Match(html, "\\$(GridView1\\$ctl\\d+\\$tagChecked)\" /><label[^>]*>" + title + "<").Groups[1].Value;
        }

        static string Text(string html)
        {
            // Decodes entities so that assertions can be written with literal text such as Čierny
            // Kôň or the & in a query string.
            return WebUtility.HtmlDecode(html);
        }

        void AddUser(string name, string password)
        {
            browser.Get("Admin/WebForm11.aspx");
            browser.Post("", "", ("UserName", name), ("Password", password), ("ConfirmPassword", password), ("Email", name + "@example.com"), ("StepNextButtonButton", "x"));
        }

        static Browser SignIn(string name, string password)
        {
            // A separate Browser keeps the new user's session apart from the Admin session;
            // loading Default.aspx gives the page whose menu markup the tests inspect.
            var user = new Browser();
            user.Login(name, password);
            user.Get("Default.aspx");
            return user;
        }

        [Fact]
        public void AddedPostOpensByItsAliasWithItsTags()
        {
            browser.Get("Admin/ArticlesAdd.aspx");
            Assert.Equal("Admin", browser.Value("authorBox"));
            // This post sends only the title and author, with the title box's name as the first
            // argument. The page is expected to derive the alias from the title: Čierny Kôň loses
            // its diacritics, becomes lower case and gets a hyphen for the space, giving
            // cierny-kon. The author typed over the default Admin must also survive.
            browser.Post(browser.Name("titleTextBox"), "", ("titleTextBox", "Čierny Kôň"), ("authorBox", "Peter"));
            Assert.Equal("cierny-kon", browser.Value("aliasTextBox"));
            Assert.Equal("Peter", browser.Value("authorBox"));
            browser.Post("", "", ("titleTextBox", "Čierny Kôň"), ("aliasTextBox", browser.Value("aliasTextBox")), ("authorBox", browser.Value("authorBox")),
                ("categoryList", "1"), ("textTextBox", "<p>Koník v <b>texte</b></p>"), (Tag(browser.Html, "windows"), "on"), ("InsertButton", "x"));
            // After the insert, the article's id is read from the edit link in the same table row
            // as its title; the lazy .*? with Singleline keeps the match within the nearest link
            // after the title.
            var id = Regex.Match(Text(browser.Get("Admin/Articles.aspx")), "<td>Čierny Kôň</td>.*?ArticlesAdd\\.aspx\\?id=(\\d+)", RegexOptions.Singleline).Groups[1].Value;
            Assert.NotEqual("", id);
            var article = browser.Get("article/cierny-kon.aspx");
            Assert.Contains("titleLabel\">Čierny Kôň<", article);
            Assert.Contains("<p>Koník v <b>texte</b></p>", article);
            Assert.Contains("author=Peter\">Peter</a>", article);
            // The windows tag is expected with id 1 in the sample data, and it is listed as the
            // article's only tag.
            Assert.Matches("tagyLabel\">[^<]*</span>\\s*<a href=\"../Default.aspx\\?tag=1\">windows</a>\\s*</p>", article);

            browser.Get("Articles.aspx?id=" + id);
            // Posting ImageButton1.x stands for a click on an image button, since an image input
            // submits its click coordinates as name.x and name.y. Ticking tipy (tag 2) then
            // replaces windows in the article's tag list.
            browser.Post("", "", (Tag(browser.Html, "tipy"), "on"), ("ImageButton1.x", "1"));
            Assert.EndsWith("/Admin/Articles.aspx", browser.Address.AbsolutePath);
            Assert.Matches("tagyLabel\">[^<]*</span>\\s*<a href=\"../Default.aspx\\?tag=2\">tipy</a>\\s*</p>", browser.Get("article/cierny-kon.aspx"));
        }

        [Fact]
        public void EditedPostKeepsTheChangedTitle()
        {
            browser.Get("Admin/ArticlesAdd.aspx");
            browser.Post("", "", ("titleTextBox", "Biely kôň"), ("aliasTextBox", "biely-kon"), ("authorBox", "Admin"), ("categoryList", "1"), ("textTextBox", "Text"), ("InsertButton", "x"));
            // No Get is needed before this match: the insert post is expected to land on the
            // article list, whose HTML is already in browser.Html.
            var id = Regex.Match(Text(browser.Html), "<td>Biely kôň</td>.*?ArticlesAdd\\.aspx\\?id=(\\d+)", RegexOptions.Singleline).Groups[1].Value;
            browser.Get("Admin/ArticlesAdd.aspx?id=" + id);
            Assert.Equal("Biely kôň", browser.Value("titleTextBox"));
            // Changing the title alone makes the page recompute the alias; the update is then
            // expected to open under sivy-kon, and the old title must disappear from the list.
            browser.Post(browser.Name("titleTextBox"), "", ("titleTextBox", "Sivý kôň"));
            browser.Post("", "", ("titleTextBox", "Sivý kôň"), ("aliasTextBox", browser.Value("aliasTextBox")), ("authorBox", "Admin"), ("categoryList", "1"), ("textTextBox", "Text"), ("UpdateButton", "x"));
            Assert.Contains("<td>Sivý kôň</td>", Text(browser.Get("Admin/Articles.aspx")));
            Assert.DoesNotContain("<td>Biely kôň</td>", Text(browser.Html));
            Assert.Contains("titleLabel\">Sivý kôň<", browser.Get("article/sivy-kon.aspx"));
        }

        [Fact]
        public void CategoryIsAddedListedAndDeleted()
        {
            browser.Get("Admin/Categories-edit.aspx");
            browser.Post("", "", ("titleTextBox", "Skúšobná kategória"), ("InsertButton", "x"));
            Assert.EndsWith("/Admin/Categories.aspx", browser.Address.AbsolutePath);
            // The grid's delete link carries the row id as 'Delete$N', and that value is posted
            // back against GridView1. The sample category Novinky must still be listed afterwards.
            var row = Regex.Match(Text(browser.Html), "<td>Skúšobná kategória</td>.*?'Delete\\$(\\d+)'", RegexOptions.Singleline);
            Assert.True(row.Success);
            browser.Post(browser.Name("GridView1"), "Delete$" + row.Groups[1].Value);
            Assert.DoesNotContain("Skúšobná kategória", Text(browser.Get("Admin/Categories.aspx")));
            Assert.Contains("<td>Novinky</td>", Text(browser.Html));
        }

        [Fact]
        public void TagIsAddedAndRenamed()
        {
            browser.Get("Admin/Tags.aspx");
            browser.Post("", "", ("titleTextBox", "šport"), ("InsertButton", "x"));
            Assert.Contains("<td>šport</td>", Text(browser.Html));
            void Rename(string from, string to)
            {
                // Rename puts the tag's grid row into edit mode through its 'Edit$N' link, finds
                // the text box of the edit row by its $ctlNN$ctl00 name, and posts that row's
                // $ctl01 control with the new text.
                var edit = Regex.Match(Text(browser.Get("Admin/Tags.aspx")), "<td>" + from + "</td>.*?'Edit\\$(\\d+)'", RegexOptions.Singleline).Groups[1].Value;
                browser.Post(browser.Name("GridView1"), "Edit$" + edit);
                var row = Regex.Match(browser.Html, "name=\"[^\"]*\\$(ctl\\d+)\\$ctl00\" title=").Groups[1].Value;
                browser.Post(browser.Name(row + "$ctl01"), "", (row + "$ctl00", to));
            }
            Rename("hry", "hry a zábava");
            Assert.Contains("<td>hry a zábava</td>", Text(browser.Get("Admin/Tags.aspx")));
            // The tag keeps id 6 after the rename, so only its text changes; renaming it back to
            // hry restores the sample data for other tests.
            Assert.Contains("href=\"../Default.aspx?tag=6\">hry a zábava</a>", Text(browser.Html));
            Rename("hry a zábava", "hry");
            Assert.Contains("href=\"../Default.aspx?tag=6\">hry</a>", Text(browser.Get("Admin/Tags.aspx")));
        }

        [Fact]
        public void PagesSwapTheirPlacesInTheMenu()
        {
            // The href is HTML-decoded because &amp; in the attribute would otherwise end up in
            // the requested URL.
            var down = WebUtility.HtmlDecode(Regex.Match(browser.Get("Admin/Pages.aspx"), "<td>O blogu</td>.*?href=\"(Pages\\.aspx\\?dir=down[^\"]*)\"", RegexOptions.Singleline).Groups[1].Value);
            var menu = browser.Get("Default.aspx");
            Assert.True(menu.IndexOf("page/o-blogu.aspx") < menu.IndexOf("page/autori.aspx"));
            browser.Get("Admin/" + down);
            // One move down swaps O blogu with Autori, both in the admin list and in the site
            // menu; the later move up puts the sample order back.
            Assert.True(browser.Html.IndexOf("<td>Autori</td>") < browser.Html.IndexOf("<td>O blogu</td>"));
            menu = browser.Get("Default.aspx");
            Assert.True(menu.IndexOf("page/autori.aspx") < menu.IndexOf("page/o-blogu.aspx"));
            var up = WebUtility.HtmlDecode(Regex.Match(browser.Get("Admin/Pages.aspx"), "<td>O blogu</td>.*?href=\"(Pages\\.aspx\\?dir=up[^\"]*)\"", RegexOptions.Singleline).Groups[1].Value);
            browser.Get("Admin/" + up);
            menu = browser.Get("Default.aspx");
            Assert.True(menu.IndexOf("page/o-blogu.aspx") < menu.IndexOf("page/autori.aspx"));
        }

        [Fact]
        public void AddedPageGoesLastInTheMenuAndOpensByItsAlias()
        {
            // The highest weight is read from the move-up links. If it is 3, the new-page form is
            // expected to suggest 4; the test types 5, and the title post-back must fill in the
            // alias caste-otazky while keeping that 5.
            var highest = Regex.Matches(browser.Get("Admin/Pages.aspx"), "dir=up&amp;weight=(\\d+)").Max(m => int.Parse(m.Groups[1].Value));
            browser.Get("Admin/WebForm10.aspx");
            Assert.Equal((highest + 1).ToString(), browser.Value("weightTextBox"));
            browser.Post(browser.Name("titleTextBox"), "", ("titleTextBox", "Časté otázky"), ("weightTextBox", (highest + 2).ToString()));
            Assert.Equal("caste-otazky", browser.Value("aliasTextBox"));
            Assert.Equal((highest + 2).ToString(), browser.Value("weightTextBox"));
            browser.Post("", "", ("titleTextBox", "Časté otázky"), ("aliasTextBox", browser.Value("aliasTextBox")), ("textTextBox", "Odpovede na otázky."),
                ("weightTextBox", browser.Value("weightTextBox")), ("InsertButton", "x"));
            // The check is limited to the new page's own table row, from its title cell up to the
            // first </tr>, so weights in other rows cannot satisfy it.
            Assert.Contains("weight=" + (highest + 2) + "&id=", Regex.Match(Text(browser.Html), "<td>Časté otázky</td>.*?</tr>", RegexOptions.Singleline).Value);
            Assert.Contains("titleLabel\">Časté otázky<", browser.Get("page/caste-otazky.aspx"));
            Assert.Contains("Odpovede na otázky.", browser.Html);
            Assert.Contains("href=\"page/caste-otazky.aspx\"", browser.Get("Default.aspx"));
        }

        [Fact]
        public void LinkIsAddedInItsCategoryAndShownInTheSidebar()
        {
            browser.Get("Links-edit.aspx");
            // The id of the Komunita link category is read from the drop-down list, so the test
            // does not depend on its number.
            var community = Regex.Match(browser.Html, "<option value=\"(\\d+)\">Komunita</option>").Groups[1].Value;
            browser.Post("", "", ("titleTextBox", "Fórum Windows"), ("linkTextBox", "http://example.net/forum"), ("categoryList", community), ("InsertButton", "x"));
            Assert.EndsWith("/Admin/Links.aspx", browser.Address.AbsolutePath);
            Assert.Contains("<td>Fórum Windows</td><td><a href=\"http://example.net/forum\">http://example.net/forum</a></td><td>Komunita</td>", Text(browser.Html));
            var sidebar = Text(browser.Get("Default.aspx"));
            // The sidebar is cut from the Komunita heading to the next </ul>, so the new link must
            // appear in that category's list and not in some other list.
            sidebar = sidebar.Substring(sidebar.IndexOf("<h2>Komunita</h2>"));
            Assert.Contains("<li><a href=\"http://example.net/forum\">Fórum Windows</a></li>", sidebar.Substring(0, sidebar.IndexOf("</ul>")));
        }

        [Fact]
        public void LinkCategoryIsAddedAndListed()
        {
            browser.Get("WebForm10.aspx");
            browser.Post("", "", ("titleTextBox", "Vývojári"), ("InsertButton", "x"));
            Assert.EndsWith("/Admin/LinkCategories.aspx", browser.Address.AbsolutePath);
            Assert.Contains("<td>Vývojári</td>", Text(browser.Get("Admin/LinkCategories.aspx")));
        }

        [Fact]
        public void TopicIsAddedAndListedInTheForum()
        {
            browser.Get("notebook/WebForm16.aspx");
            browser.Post("", "", ("titleTextBox", "Siete a Wi-Fi"), ("InsertButton", "x"));
            Assert.Contains("<td>Siete a Wi-Fi</td>", Text(browser.Get("Admin/Topics.aspx")));
            Assert.Matches("href=\"Forum\\.aspx\\?id=\\d+\">Siete a Wi-Fi</a>", browser.Get("Topic.aspx"));
        }

        [Fact]
        public void UploadedImageIsResizedAndListed()
        {
            // a 400x10 24-bit BMP, all red
            var image = new MemoryStream();
            var writer = new BinaryWriter(image);
            writer.Write((byte)'B'); writer.Write((byte)'M'); writer.Write(54 + 1200 * 10); writer.Write(0); writer.Write(54);
            writer.Write(40); writer.Write(400); writer.Write(10); writer.Write((short)1); writer.Write((short)24); writer.Write(0); writer.Write(1200 * 10);
            writer.Write(2835); writer.Write(2835); writer.Write(0); writer.Write(0);
            for (int i = 0; i < 400 * 10; i++)
                writer.Write(new byte[] { 0, 0, 255 });
            browser.Get("Admin/WebForm6.aspx");
            browser.Upload("Upload", "cerveny-pas.bmp", image.ToArray(), ("velkost", "small"), ("Button1", "x"));
            var id = Regex.Match(browser.Html, "getImage\\.aspx\\?ID=(\\d+)\">cerveny-pas\\.bmp<").Groups[1].Value;
            Assert.NotEqual("", id);

            (int width, int length) Jpeg(string path)
            {
                var jpeg = new HttpClient().GetByteArrayAsync(Site.Url + path).Result;
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpeg[..2]);
                // Walks the JPEG markers after the FF D8 start. Each segment is FF, marker, then a
                // two-byte big-endian length that counts itself, so the next marker is 2 + length
                // bytes further on. In a C0 (baseline frame) segment, bytes +7 and +8 hold the
                // width after the length, the precision and the height.
                for (int at = 2; ; at += 2 + jpeg[at + 2] * 256 + jpeg[at + 3])
                    if (jpeg[at + 1] == 0xC0)
                        return (jpeg[at + 7] * 256 + jpeg[at + 8], jpeg.Length);
            }
            var stored = Jpeg("getImage.aspx?ID=" + id);
            // The "small" size is expected to halve the 400-pixel width to 200, and the thumbnail
            // to be 150 wide and a smaller file than the stored image.
            Assert.Equal(200, stored.width);
            var thumbnail = Jpeg("getImage.aspx?ID=" + id + "&ThumbNail=1");
            Assert.Equal(150, thumbnail.width);
            Assert.InRange(thumbnail.length, 1, stored.length - 1);
            Assert.Contains("getImage.aspx?ID=" + id + "&amp;ThumbNail=1", browser.Get("Admin/Galery.aspx"));
            Assert.Contains("getImage.aspx?ID=" + id + "\">cerveny-pas.bmp<", browser.Html);
            Assert.Contains("[\"cerveny-pas.bmp\", \"/getImage.aspx?ID=" + id + "\"]", browser.Get("Admin/listImages.aspx"));
        }

        [Fact]
        public void AddedUserSignsInWithTheUserMenu()
        {
            AddUser("jana", "heslo123");
            Assert.Contains("<td>jana</td><td>jana@example.com</td>", browser.Get("Admin/User.aspx"));
            var user = SignIn("jana", "heslo123");
            Assert.Contains("id=\"ctl00_UserMenu\"", user.Html);
            Assert.DoesNotContain("id=\"ctl00_AdminMenu\"", user.Html);
        }

        [Fact]
        public void UnapprovedUserCannotSignIn()
        {
            AddUser("karol", "heslo123");
            browser.Get("Admin/WebForm14.aspx?Id=karol");
            // an e-mail the membership store refuses: the page stays to tell so
            browser.Post("", "", ("EmailText", new string('k', 300) + "@example.com"), ("IsApprovedCheck", "on"), ("btn_Update", "x"));
            Assert.EndsWith("/Admin/WebForm14.aspx", browser.Address.AbsolutePath);
            browser.Get("Admin/WebForm14.aspx?Id=karol");
            browser.Post("", "", ("EmailText", browser.Value("EmailText")), ("btn_Update", "x"));
            Assert.Matches("<td>karol</td><td>karol@example.com</td><td>\\s*<img [^>]*icon_padlock.gif\" alt=\"False\"", browser.Get("Admin/User.aspx"));
            Assert.DoesNotContain("ctl00_UserMenu", SignIn("karol", "heslo123").Html);
        }

        [Fact]
        public void DeletingRemovesTheUserButNeverAdmin()
        {
            AddUser("lucia", "heslo123");
            // Deleting lucia removes her row and her sign-in, while a request to delete Admin must
            // leave that account listed and still able to sign in with the admin menu.
            browser.Get("Admin/User.aspx?delete=lucia");
            Assert.DoesNotContain("<td>lucia</td>", browser.Html);
            browser.Get("Admin/User.aspx?delete=Admin");
            Assert.Contains("<td>Admin</td>", browser.Html);
            Assert.DoesNotContain("ctl00_UserMenu", SignIn("lucia", "heslo123").Html);
            Assert.Contains("ctl00_AdminMenu", SignIn("Admin", "admin123").Html);
        }

        [Fact]
        public void ChangedPasswordIsTheOnlyOneThatSignsIn()
        {
            AddUser("marek", "heslo123");
            var user = SignIn("marek", "heslo123");
            user.Get("Admin/ChangePassword.aspx");
            // The change is made from the new user's own session; afterwards only the new password
            // brings up the user menu.
            user.Post("", "", ("CurrentPassword", "heslo123"), ("NewPassword", "noveheslo1"), ("ConfirmNewPassword", "noveheslo1"), ("ChangePasswordPushButton", "x"));
            Assert.DoesNotContain("ctl00_UserMenu", SignIn("marek", "heslo123").Html);
            Assert.Contains("ctl00_UserMenu", SignIn("marek", "noveheslo1").Html);
        }

        [Fact]
        public void SettingsKeepTheSavedValue()
        {
            browser.Get("Admin/Settings.aspx");
            browser.Post("", "", ("titleTextBox", browser.Value("titleTextBox")), ("mottoTextBox", "Všetko o Windows"), ("emailTextBox", browser.Value("emailTextBox")), ("UpdateButton", "x"));
            browser.Get("Admin/Settings.aspx");
            Assert.Equal("Všetko o Windows", browser.Value("mottoTextBox"));
            Assert.Equal("blog@example.com", browser.Value("emailTextBox"));
        }

        [Fact]
        public void AdminPagesSendAnonymousVisitorsToLogin()
        {
            // A new Browser has never signed in, so asking for an admin page must redirect it to
            // /Login.aspx with the Login1 control.
            var visitor = new Browser();
            visitor.Get("Admin/Articles.aspx");
            Assert.Equal("/Login.aspx", visitor.Address.AbsolutePath);
            Assert.Contains("Login1", visitor.Html);
        }
    }
}
