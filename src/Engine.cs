/*
 * Static helpers the blog pages share: they build the archive calendar markup, the tag cloud, a
 * post's tag links and the link lists, record post ratings, and clean, shorten or check text and
 * URLs. The database helpers take an already open SqlConnection from the caller and leave it open.
 * Each closes its own reader before running the next command on that connection, since by default
 * a connection runs one open reader at a time. getCalendar and getCalendar-like results come back
 * as strings, while the other helpers add controls to the PlaceHolder or Label passed in.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Web;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
namespace simpleBlog
{
    /// <summary>
    /// One posts row as text; inserted holds the date in the reader's string form, which
    /// getCalendar splits to find year and month.
    /// </summary>
    public struct postItem 
    {

        public string alias;
        public string title;
        public string inserted;
    
    
    }


    public struct holderItem
    {

        public string name;
        public ArrayList children;


    }

    public class Engine
    {

        /// <summary>
        /// Returns whole seconds since the Unix epoch, cut toward zero, with no time-zone change;
        /// one day after the epoch gives 86400, and earlier times give negative values.
        /// </summary>
        public static int DotNetToUnix(DateTime dotNetTimestamp)
        {
            TimeSpan unixStarts = new TimeSpan(DateTime.Parse("1/1/1970").Ticks);
            DateTime howLongSinceUnixStart = dotNetTimestamp.Subtract(unixStarts);
            //dotNet counts in ticks which are 1/10,000,000 of a second
            int result = (int)(howLongSinceUnixStart.Ticks / 10000000L);
            return result;
        }

        /// <summary>
        /// Indexed by month number minus one when getCalendar labels month lists, so the month must
        /// be 1 to 12.
        /// </summary>
        public static string[] months_full =new string[] {"january", "february", "march", "april", "may", "june", "july", "august", "september", "october", "november", "december"};



        /// <summary>
        /// Builds nested lists: years newest first, inside them months newest first, inside them
        /// links to /article/&lt;alias&gt;.aspx for active posts. All rows are read into postArray
        /// and the reader is closed before the tree is built. The tree maps year text to a
        /// Hashtable, which maps month text to an ArrayList of postItem. With no active posts the
        /// result is an empty outer list.
        /// </summary>
        public static string getCalendar(ref SqlConnection MyConnection)
        {

          

            // Posts come newest first, and that order is kept inside each month's list.
            SqlCommand MyCommand = new SqlCommand("SELECT alias, title, inserted FROM posts WHERE active = 1 ORDER BY inserted DESC, id DESC", MyConnection);

            SqlDataReader reader = MyCommand.ExecuteReader();
            ArrayList postArray = new ArrayList();
            String date = "";
            while (reader.Read())
            {
                postItem item = new postItem();


                item.alias = reader["alias"].ToString();
                item.title = reader["title"].ToString();
                item.inserted = reader["inserted"].ToString();

                postArray.Add(item);

            }
            reader.Close();

            Hashtable tree = new Hashtable();

            char[] sep = { '.' };

            string year = "";
            string month = "";
            foreach (postItem item in postArray)
            {

                    date = item.inserted;
                    // Parsing expects text shaped like 'd. M. yyyy H:mm:ss'. Splitting on '.'
                    // gives the day, then the month with one leading space (such as ' 3'), then '
                    // yyyy H:mm:ss', so characters 1 to 4 of the third piece are the year.
                    String[] bits = date.Split(sep);

                    year = bits[2].Substring(1, 4);
                    tree[year] = new Hashtable();
            }
            // Month lists are created in a separate pass after every year table exists; creating
            // them during the first pass would lose them whenever a later post of the same year
            // replaced tree[year].
            foreach (postItem item in postArray) {
                    date = item.inserted;
                    String[] bits = date.Split(sep);

                    year = bits[2].Substring(1, 4);
                    month = bits[1];
                    Hashtable ht = tree[year] as Hashtable;
                    ht[month] = new ArrayList();
            }
            // Posts are added only now, with every list in place, so none is lost to a list being
            // recreated.
            foreach (postItem item in postArray)
            {
                date = item.inserted;
                String[] bits = date.Split(sep);

                year = bits[2].Substring(1, 4);
                month = bits[1];
                Hashtable ht = tree[year] as Hashtable;
                ArrayList ar = ht[month] as ArrayList;
                ar.Add(item);
                
            }
            String cal="<ul class=\"arrows\">";
            int id = 0;
            int mc = 0;
            // roky od najnovsieho
            ArrayList years = new ArrayList(tree.Keys);
            // Four-digit year strings sort the same as numbers, so Sort then Reverse yields newest
            // first.
            years.Sort();
            years.Reverse();
            foreach (String key in years)
            {
                    // id numbers the year lists and mc numbers month lists across all years, so
                    // every ulN and ulMN id on the page is distinct and each onclick names its own
                    // nested list.
                    cal += "<li><img onclick=\"toggleUL(this,'ul" + id + "')\" src=\"/gfx/arrow_r.gif\" alt=\"Otvoriť\" />" + key + "\r\n";
                    cal += "<ul style=\"display:none;\" id=\"ul" + id + "\" class=\"padded\">";
                    Hashtable ht = tree[key] as Hashtable;
                    //treba zoradit klucl ht mesiace na chronologicke poradie
                    ArrayList sorted = new ArrayList();

                    foreach (String mon in ht.Keys)
                    {
                        // Month keys are turned into numbers for sorting, since as strings ' 12'
                        // would sort before ' 2'.
                        sorted.Add(Convert.ToInt32(mon.Trim()));
                    }

                    sorted.Sort();
                    sorted.Reverse();

                    foreach (int mm in sorted)
                    {
                        // The key is rebuilt as one space plus the number, matching what the split
                        // produced, so month text must be exactly one space followed by the number
                        // with no leading zero for ht[mon] to be found.
                        String mon = " "+mm.ToString();
                        ArrayList ar = ht[mon] as ArrayList;
                            cal += "<li><img onclick=\"toggleUL(this,'ulM" + mc + "')\" src=\"/gfx/arrow_r.gif\" alt=\"Otvoriť\" />" + months_full[mm - 1] + "<ul class=\"padded\" style=\"display:none;\" id=\"ulM" + mc + "\">";
                            foreach (postItem item in ar)
                            {
                                cal += "<li><a href=\"/article/" + item.alias + ".aspx\">" + item.title + "</a></li>\r\n";
                            }
                            cal += "</ul></li>\r\n";
                            mc++;
                    }
                    cal += "</ul></li>\r\n";
                    id++;
            }
            cal += "</ul>\r\n";
            


            return cal;
        }
        /// <summary>
        /// vytahne z dbStruct vsetky tagy a k nim priradi pocet prispevkov, ktore pouziju dany tag
        /// potom najde max. pocet
        /// a z maxima a poctu vypocita % a podla neho azradi jeden z piatich rozsahov
        /// 0-20%, 20-40%...80-100%
        /// priradi rozsah ku kazdemu subornu
        /// vypise v danom poradi
        /// </summary>
        /// <param name="tagClouds">vstupny formular - treba vlozit control</param>
        /// <param name="MyConnection"></param>
        public static void getTags(ref PlaceHolder tagClouds, ref SqlConnection MyConnection)
        {
            //tuna vytahnem MAX pocet
            SqlCommand MyCommand = new SqlCommand("SELECT MAX(cnt) as cnt_max FROM (SELECT COUNT(*) AS cnt FROM post_tags WHERE EXISTS (SELECT     id FROM          posts WHERE      (id = post_tags.id_post)) GROUP BY id_tag) as V", MyConnection);
            // max is the largest number of existing posts sharing one tag. If no post_tags row
            // matches, MAX is NULL and its text is empty, so TryParse fails and max stays 0.
            int max;
            
            int.TryParse(MyCommand.ExecuteScalar().ToString(), out max);
            

            // Every tag is listed in title order, including tags with no posts, which score 0 and
            // get 'smallest' while max is above 0.
            SqlCommand MyCommand2 = new SqlCommand(@"SELECT tags.title, tags.id, (SELECT 
                                                            COUNT (*) 
                                                            FROM post_tags 
                                                            WHERE post_tags.id_tag = tags.id 
                                                            AND EXISTS(SELECT     id
                                                                FROM          posts 
                                                                WHERE      id = post_tags.id_post)) as num_count 
                                                            FROM tags ORDER BY title ASC", MyConnection);
            SqlDataReader reader = MyCommand2.ExecuteReader();
            int count;
            String spanSizes = "";
            while (reader.Read())
            {
                HyperLink newTag = new HyperLink();
                newTag.Text = reader["title"].ToString();
                newTag.NavigateUrl = "~/Default.aspx?tag=" + reader["id"].ToString();
                count = Convert.ToInt32(reader["num_count"].ToString());

                // Score is the percent of the busiest tag, cut by integer division. With max 10, a
                // tag on 3 posts scores 30 and gets 'small', and one on 10 posts gets 'largest'.
                // When max is 0, every tag scores 100 and gets 'largest'.
                int size = (max > 0)?(count * 100 / max):100;
                if (size < 20)
                {
                    spanSizes = "smallest";
                }
                else if (size >= 20 && size < 40)
                {
                    spanSizes = "small";

                }
                else if (size >= 40 && size < 60)
                {
                    spanSizes = "medium";
                }
                else if (size >= 60 && size < 80)
                {
                    spanSizes = "large";
                }
                else
                {
                    spanSizes = "largest";
                }

                // The CSS class pairs the shared taglink class with the size bucket.
                newTag.CssClass = "taglink " + spanSizes;
                tagClouds.Controls.Add(newTag);


            }
            reader.Close();
        }
        private const string HTML_TAG_PATTERN = "<.*?>";

        /// <summary>
        /// Strips HTML tags out of supplied string
        /// </summary>
        /// <param name="inputString">String to strip HTML tags out of</param>
        /// <returns>String with HTML tags stripped</returns>
        public static string StripHTML(string inputString)
        {
            // The lazy '.*?' removes from each '<' to the nearest '>' on the same line, so
            // '<b>Hi</b>' gives 'Hi'; a '<' with no later '>' on its line stays.
            return Regex.Replace(inputString, HTML_TAG_PATTERN, string.Empty);
        }
        //BBCode Parser

        public static string parseText(string inputString)
        {
            // url znacky uplne vymaze
            string re1 = Regex.Replace(inputString, "\\[url=([^\\]])*\\]", string.Empty);
            // After the openers are gone, closers are removed too, keeping the link text:
            // '[url=x]site[/url]' gives 'site'. Both patterns are case-sensitive.
            re1 = Regex.Replace(re1, "\\[/url\\]", string.Empty);
            return re1;
        }
        /// <summary>
        /// parser znaciek v texte, napokon nahradi [] tagy html 
        /// </summary>
        /// <param name="inputString"></param>
        /// <returns></returns>
        public static string parseComment(string inputString)
        {
            // Encoding runs first, so markup typed into the comment is shown as text, and the only
            // elements in the result are the anchors made below.
            string re1 = HttpUtility.HtmlEncode(inputString);

            re1 = Regex.Replace(re1, "\\[url=(?!https?://|/[^/\\\\])", "[url=http://", RegexOptions.IgnoreCase);
            re1 = Regex.Replace(re1, "\\[url=([^\\]]*)\\]", "<a target=\"_blank\" href=\"$1\">");
            re1 = Regex.Replace(re1, "\\[/url\\]", "</a>");

            return re1;
        }

        /// <summary>
        /// Zapise nove hodnotenie.
        /// Vypocita priemernu hodnotu a updatuje hodnotu v suvisiacich controloch
        /// </summary>
        /// <param name="MyConnection"></param>
        /// <param name="votes"></param>
        /// <param name="sender"></param>
        public static void vote4post(ref SqlConnection MyConnection, ref Label votes, object sender, AjaxControlToolkit.RatingEventArgs e, String id)
        {
            // sender must be the Rating control; setting ReadOnly stops it taking another vote
            // when the page is rendered.
            AjaxControlToolkit.Rating r = sender as AjaxControlToolkit.Rating;
            
            r.ReadOnly = true;

            // The current sum and count are read before the insert, so the new vote is added to
            // them exactly once, locally, below.
            string suma = @"SELECT SUM(rating) AS suma, COUNT(*) AS pocet
                                                                FROM post_ratings
	                                                            WHERE id_post = @id";
            SqlCommand MyCommand = new SqlCommand(suma, MyConnection);
            SqlParameter MyParam = new SqlParameter();
            MyParam.Value = id;
            MyParam.ParameterName = "@id";
            MyCommand.Parameters.Add(MyParam);
            SqlDataReader reader = MyCommand.ExecuteReader(CommandBehavior.SingleRow);
            int sum = 0;
            int count = 0;
            while (reader.Read())
            {
                try
                {
                    // A post with no ratings gives NULL for SUM, whose empty text makes
                    // Convert.ToInt32 throw; the catch leaves sum and count at 0.
                    sum = Convert.ToInt32(reader["suma"].ToString());
                    count = Convert.ToInt32(reader["pocet"].ToString());
                }
                catch (Exception ex)
                {
                }
            }
            reader.Close();
            //najskor INSERT 
            string statement = @"INSERT INTO [post_ratings] ([id_post], [rating]) VALUES (@id_post, @rating)";
            SqlCommand cmd = new SqlCommand(statement, MyConnection);
            SqlParameter MyParam1 = new SqlParameter();
            MyParam1.ParameterName = "@id_post";
            MyParam1.Value = id;
            cmd.Parameters.Add(MyParam1);
            SqlParameter MyParam2 = new SqlParameter();
            MyParam2.ParameterName = "@rating";
            MyParam2.Value = e.Value.ToString();
            cmd.Parameters.Add(MyParam2);
            cmd.ExecuteNonQuery();

            count++;
            sum = sum + Convert.ToInt32(e.Value.ToString());
            // Integer division truncates the average: an existing sum of 7 over 2 votes plus a
            // vote of 4 gives 11 / 3 = 3. With no earlier votes the shown rating equals the new
            // vote.
            r.CurrentRating=sum/count;
            // votes must hold an integer; it is raised by one to match the inserted row.
            votes.Text = (Convert.ToInt32(votes.Text)+1).ToString();

            reader.Close();
        }
        /// <summary>
        /// naplni tagHolder odkazmi na tagy daneho prispevku
        /// </summary>
        /// <param name="MyConnection"></param>
        /// <param name="id"></param>
        /// <param name="tagHolder"></param>
        /// <param name="tagyLabel"></param>
        public static void getTags4post(ref SqlConnection MyConnection, String id, ref PlaceHolder tagHolder, ref Label tagyLabel)
        {

            SqlCommand MyTagsCommand = new SqlCommand(@"SELECT tags.title, tags.id FROM 
                                                        [post_tags] JOIN [tags] ON post_tags.id_tag = tags.id WHERE post_tags.id_post = @id_post ", MyConnection);
            SqlParameter MyParam = new SqlParameter();
            MyParam.ParameterName = "@id_post";
            MyParam.Value = id;
            MyTagsCommand.Parameters.Add(MyParam);

            SqlDataReader tagReader = MyTagsCommand.ExecuteReader(CommandBehavior.Default);
            String tagTitle = "";
            String tagID = "";
            while (tagReader.Read())
            {


                tagTitle = tagReader["title"].ToString();
                tagID = tagReader["id"].ToString();

                HyperLink tagHL = new HyperLink();
                tagHL.Text = tagTitle;
                tagHL.NavigateUrl = "~/Default.aspx?tag=" + tagID;

                // Each tag adds its link and then a ', ' literal.
                Literal L = new Literal();
                L.Text = ", ";
                tagHolder.Controls.Add(tagHL);
                tagHolder.Controls.Add(L);

                // The label becomes visible only when at least one tag was read.
                tagyLabel.Visible = true;

            }
            // With one or more tags, the last control is the trailing separator, so removing it
            // gives 'A, B' instead of 'A, B, '.
            if (tagHolder.Controls.Count > 0)
                tagHolder.Controls.RemoveAt(tagHolder.Controls.Count - 1);

            tagReader.Close();

        }
        /// <summary>
        /// vytahnem ID a TITLE kategorii, ktore maju odkazy
        /// pre kazdu kategoriu vlozi nadpis a zoznam odkazov
        /// </summary>
        /// <param name="linksHolder"></param>
        /// <param name="MyConnection"></param>
        public static void getLinks(ref PlaceHolder linksHolder, ref SqlConnection MyConnection)
        {
            

            // Selects only categories that have at least one link, in descending title order.
            SqlCommand MyLCommand = new SqlCommand("SELECT link_categories.* FROM link_categories WHERE EXISTS (SELECT links.id FROM links WHERE links.id_link_category = link_categories.id) ORDER BY title DESC", MyConnection);

            SqlDataReader linksReader = MyLCommand.ExecuteReader(CommandBehavior.Default);
            ArrayList al = new ArrayList();
            String linkCatId = "";
            String linkCatTitle = "";
            while (linksReader.Read())
            {
                linkCatId = linksReader["id"].ToString();
                linkCatTitle = linksReader["title"].ToString();
                System.Web.UI.Pair p = new System.Web.UI.Pair(linkCatId, linkCatTitle);
                al.Add(p); //vlozime link kategoriu do kolekcie
            }
            // The category reader is closed before the loop because each category opens its own
            // links reader on the same connection.
            linksReader.Close();

            foreach (System.Web.UI.Pair py in al)
            {

                SqlCommand MyLCommand2 = new SqlCommand("SELECT * FROM links WHERE id_link_category = @id_link_category", MyConnection);
                MyLCommand2.Parameters.AddWithValue("@id_link_category", py.First.ToString());
                SqlDataReader LReader = MyLCommand2.ExecuteReader(CommandBehavior.Default);
                BulletedList bul = new BulletedList();
                // HyperLink mode renders each item as a link whose href is the item's Value, here
                // the stored URL.
                bul.DisplayMode = BulletedListDisplayMode.HyperLink;
                String linkTitle = "";
                String linkUrl = "";
                Literal l = new Literal();
                // Each category adds a heading literal, then its list, then a line break.
                l.Text = "<h2>" + py.Second +"</h2>";
                linksHolder.Controls.Add(l);
                while (LReader.Read())
                {

                    linkTitle = LReader["title"].ToString();
                    linkUrl = LReader["link"].ToString();

                    ListItem li = new ListItem();
                    li.Text = linkTitle;
                    li.Value = linkUrl;                    
                    bul.Items.Add(li);
                }
                Literal l2 = new Literal();
                l2.Text = "<br />";
                linksHolder.Controls.Add(bul);
                linksHolder.Controls.Add(l2);
                LReader.Close();
            
            }
       
        
        }

        /// <summary>
        /// Skratenie long textu na short text
        /// </summary>
        public static string shortenText(string text, int length)
        {

            //ak je dlzka vacsia ako dlzka textu, skrati sa na dlzku textu

            if (length > text.Length) length = text.Length;

            // Searches for a space at or after length so the cut falls at a word end. For example,
            // 'hello world' with length 3 finds index 5 and returns 'hello', so the result can be
            // longer than length. When length reaches text.Length the search returns -1 and the
            // whole text comes back.
            int ind = text.IndexOf(" ", length);


            //ak ziadny " " v stredu nebol, tak vysekni cast textu podla dlzky
            if (ind < 0) ind = length;

            return text.Substring(0, ind);
        }
        /// <summary>
        /// Funkcia kontroluje platnost URL
        /// </summary>
        public static bool IsValidUrl(string url)
        {

            // A malformed url makes WebRequest.Create throw here, outside the try, so the
            // exception reaches the caller.
            HttpWebRequest r = (HttpWebRequest)WebRequest.Create(url);

            // Sends a HEAD request with redirects off and a 2-second timeout. Only a direct 200
            // answer returns true, so a redirect, an error status or a timeout gives false.
            r.AllowAutoRedirect = false;
            r.Method = "HEAD";
            r.KeepAlive = false; // dont want to hog the resourse
            r.Timeout = 2000;

            bool result = false;
            // get the response
            HttpWebResponse response;

            try
            {
                response = (HttpWebResponse)r.GetResponse();

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    result = true;
                }
                response.Close();
            }
            catch (Exception e)
            {
                // 500 or 404 are all in the catch
                WebException we = e as WebException;
                // Error statuses throw a WebException carrying the response, which is closed here
                // to release the connection.
                if (we != null && we.Response != null) we.Response.Close();
            }

            return result;


        }
    }
}
