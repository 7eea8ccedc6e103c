/*
 * Shows the blog's front-page post list and handles the star rating for each post. Page_Load turns
 * the query string into one SELECT for SqlDataSource2: optional tag and category filters, then a
 * top-20 list, one of two custom flags, an author filter, or the paged default list with
 * newer/older links. As DataList1 binds each post, the item handler fills its tags, author link
 * and average rating over the page-wide MyConnection. It also tags each Rating control with the
 * post id and item index. Rating1_Changed uses that tag to record the vote through
 * Engine.vote4post and sets a cookie that makes the control read-only later.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;
using System.Data.SqlClient;

namespace simpleBlog
{
    public partial class WebForm1 : System.Web.UI.Page
    {
        /// <summary>
        /// Page-wide connection opened in Page_Load, reused by every DataList1_ItemDataBound
        /// call for the per-post rating query and closed in Page_Unload.
        /// </summary>
        SqlConnection MyConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
        /// <summary>
        /// Index of the next item bound in DataList1; stored in each Rating's Tag so
        /// Rating1_Changed can find the item's ratingVotes label by position.
        /// </summary>
        int ind = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Opened before binding so every DataList1_ItemDataBound call can reuse it;
            // Page_Unload closes it.
            MyConnection.Open();
            this.Title = Resources.Default.Title;

            // Matches every row when no category filter applies, so the WHERE clause always has a
            // condition after AND.
            string category_condition = " 1=1";

            #region variables_etc

            string suffix = "";
            string tag = "";
            string category_numberQ = "";
            string tag_condition = "";

            #endregion;

            #region category

            if (Request.QueryString["tag"] != null)
            {
                tag = Request.QueryString["tag"].ToString();
                int tagId;
                // A non-numeric tag leaves tagId at 0; only the parsed number enters
                // tag_condition.
                int.TryParse(tag, out tagId);
                tag_condition = " AND posts.id IN (SELECT id_post FROM post_tags WHERE id_tag =" + tagId + ")";
            
            }

            try
            {
                if (System.Convert.ToInt32(Request.QueryString["id"]) > 0)
                {
                    // A tag filter takes precedence: with both tag and id present, the category
                    // filter and its link suffix are skipped.
                    if (tag == "")
                    {
                        category_condition = " id_category = " + Request.QueryString["id"];
                        suffix = "&id=" + Request.QueryString["id"];
                    }
                }
            }
            catch (Exception)
            {
                // A non-numeric id makes Convert.ToInt32 throw, which sends the visitor back to
                // the unfiltered page.
                Response.Redirect("Default.aspx");
            }
            #endregion


            #region COMMAND
            string command = "";


            if (Request.QueryString["top"] != null)
            {
                // top=comment orders by comment count, and any other top value orders by hits;
                // both keep the category and tag filters.
                if (Request.QueryString["top"].ToString() == "comment")
                    command = "SELECT TOP 20 posts.*,categories.title AS kategoria,(SELECT COUNT(*) FROM comments WHERE id_post = posts.id) as com_num FROM posts INNER JOIN categories ON categories.id = posts.id_category WHERE active=1 AND " + category_condition + tag_condition + " ORDER BY com_num DESC";
                else
                    command = "SELECT TOP 20 posts.*,categories.title AS kategoria,(SELECT COUNT(*) FROM comments WHERE id_post = posts.id) as com_num FROM posts INNER JOIN categories ON categories.id = posts.id_category WHERE active=1 AND " + category_condition + tag_condition + " ORDER BY hits DESC";
            }
            else if (Request.QueryString["custom"] != null)
            {
                // The custom lists ignore the category and tag filters and select by the hardcore
                // or lifestyle flag.
                if (Request.QueryString["custom"].ToString() == "technicke")
                    command = "SELECT posts.*,categories.title AS kategoria,(SELECT COUNT(*) FROM comments WHERE id_post = posts.id) as com_num FROM posts INNER JOIN categories ON categories.id = posts.id_category WHERE active=1 AND hardcore = 1 ORDER BY inserted DESC, id DESC";
                else if (Request.QueryString["custom"].ToString() == "lifestyle")
                    command = "SELECT posts.*,categories.title AS kategoria,(SELECT COUNT(*) FROM comments WHERE id_post = posts.id) as com_num FROM posts INNER JOIN categories ON categories.id = posts.id_category WHERE active=1 AND lifestyle = 1 ORDER BY inserted DESC, id DESC";
            }
            else if (Request.QueryString["author"] != null)
            {
                string author = Engine.StripHTML(Request.QueryString["author"]);
                // The author text is stripped of HTML and its single quotes are doubled before it
                // goes inside the quoted literal.
                command = "SELECT posts.*,categories.title AS kategoria,(SELECT COUNT(*) FROM comments WHERE id_post = posts.id) as com_num FROM posts INNER JOIN categories ON categories.id = posts.id_category WHERE active=1 AND id_author = '" + (author ?? "").Replace("'", "''") + "' ORDER BY id DESC";
            }
            else
            {
                int currentPage = 0;
                // A missing or non-numeric page parameter leaves currentPage at 0 and the first
                // page is shown.
                if (Request.QueryString["page"] != "")
                    int.TryParse(Request.QueryString["page"], out currentPage);

                // Page size comes from the maxEntriesPerPage app setting.
                int entriesPerPage = Convert.ToInt32(ConfigurationSettings.AppSettings["maxEntriesPerPage"]);

                if (currentPage == 0)
                {
                    command = "SELECT TOP " + entriesPerPage + " posts.*,categories.title AS kategoria,(SELECT COUNT(*) FROM comments WHERE id_post = posts.id) as com_num FROM posts INNER JOIN categories ON categories.id = posts.id_category WHERE active=1 AND " + category_condition + tag_condition + " ORDER BY inserted DESC, id DESC";
                }
                else
                {
                    // Later pages exclude the newest entriesPerPage posts matching the filters and
                    // return every other matching post. With 10 per page and page=1, the newest 10
                    // are skipped and all older ones are listed.
                    command = "SELECT posts.*,categories.title AS kategoria,(SELECT COUNT(*) FROM comments WHERE id_post = posts.id) as com_num FROM posts INNER JOIN categories ON categories.id = posts.id_category WHERE active=1 AND posts.id NOT IN (SELECT TOP " + entriesPerPage + " posts.id FROM posts WHERE active=1 AND " + category_condition + tag_condition + "ORDER BY inserted DESC) AND " + category_condition + tag_condition + " ORDER BY inserted DESC, id DESC";
                }

                // Later pages get a link to newer posts; the first page always gets a link to older
                // posts.
                if (currentPage > 0)
                {
                        newerLink.Visible = true;
                        // The link goes to currentPage - 1 and keeps the category suffix and the
                        // tag, so page=3 links to page=2.
                        newerLink.NavigateUrl = "Default.aspx?page=" + (currentPage - 1) + suffix;
                        if (tag != "") newerLink.NavigateUrl = newerLink.NavigateUrl + "&tag=" + tag;
                }
                else
                {
                    olderLink.Visible = true;
                    olderLink.NavigateUrl = "Default.aspx?page=" + (currentPage + 1) + suffix;
                    if (tag != "") olderLink.NavigateUrl = olderLink.NavigateUrl + "&tag=" + tag;
                }

            }
            #endregion

            #region:SQL generator

            SqlDataSource2.SelectCommand = command;

            #endregion
        }

        /// <summary>
        /// Fills one post's item with its author link, its tags from Engine.getTags4post, and its
        /// average rating read from post_ratings over MyConnection.
        /// </summary>
        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            PlaceHolder tagPlaceHolder = e.Item.FindControl("tagHolder") as PlaceHolder;
            Label tagLabel = e.Item.FindControl("tagyLabel") as Label;
            Label votesLabel = e.Item.FindControl("hlasovLabel") as Label;

            HyperLink profiLink = e.Item.FindControl("profiLink") as HyperLink;
            HyperLink lifeLink = e.Item.FindControl("lifeLink") as HyperLink;
            HyperLink authorLink = e.Item.FindControl("authorLink") as HyperLink;

            Label ratingVotes = e.Item.FindControl("ratingVotes") as Label;
            Rating R1 = e.Item.FindControl("Rating1") as Rating;

            DataRowView row = e.Item.DataItem as DataRowView;
            // Only these four accented letters are mapped in the author link; the name is then
            // URL-encoded.
            authorLink.NavigateUrl = "~/Default.aspx?author=" + HttpUtility.UrlEncode(row["id_author"].ToString().Replace('á', 'a').Replace('Ž', 'Z').Replace('č', 'c').Replace('í', 'i'));

            // Hidden as soon as any item binds, so the placeholder stays visible only for an empty
            // list.
            noItems.Visible = false;

            string id = row["id"].ToString();
            Engine.getTags4post(ref MyConnection, id, ref tagPlaceHolder, ref tagLabel);
            R1.Attributes.Add("onclick", "return false;");
            R1.Attributes.Add("id", "4");

            SqlCommand command = new SqlCommand("SELECT SUM(rating) AS suma, COUNT(*) AS pocet FROM post_ratings WHERE id_post = @id", MyConnection);
            SqlParameter param = new SqlParameter();
            param.Value = id;
            param.ParameterName = "@id";
            command.Parameters.Add(param);

            // With no ratings, COUNT gives 0 and SUM gives NULL. The NULL becomes an empty string,
            // Convert.ToInt32 throws, and the catch leaves both totals at 0.
            SqlDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow);
            int suma = 0;
            int pocet = 0;
            while (reader.Read())
            {
                try
                {
                    suma = Convert.ToInt32(reader["suma"].ToString());
                    pocet = Convert.ToInt32(reader["pocet"].ToString());
                }
                catch (Exception)
                {
                    ;
                }
            }

            if (pocet == 0)
            {
                R1.CurrentRating = 0;
                ratingVotes.Text = "0";
            }
            else
            {
                // Integer division rounds the average down: ratings summing to 14 over 4 votes
                // show 3 stars.
                R1.CurrentRating = suma / pocet;
                ratingVotes.Text = pocet.ToString();
                if (pocet == 1) votesLabel.Text = Resources.Default.Vote;
                else if (pocet > 1) votesLabel.Text = Resources.Default.Votes;
            }
            // An open reader on MyConnection would block the next item's query on the same
            // connection.
            reader.Close();

            // Tag holds "postId|itemIndex", such as "42|3", which Rating1_Changed splits apart.
            R1.Tag = row["id"].ToString() + "|" + ind.ToString();
            
            // A vote cookie for this post, set by Rating1_Changed, locks the control.
            if (Request.Cookies["vote_" + row["id"]] != null)
                R1.ReadOnly = true;
            
            ind++;            
        }
        
        /// <summary>
        /// Records a visitor's vote on its own connection, using the post id and item index packed
        /// into the Rating's Tag.
        /// </summary>
        protected void Rating1_Changed(object sender, RatingEventArgs e)
        {
            Rating currentRating = sender as Rating;
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            connection.Open();

            char[] splitCharacter = { '|' };
            string[] data = currentRating.Tag.Split(splitCharacter);

            string id_post = data[0];
            int id_row = System.Convert.ToInt32(data[1]);
            // The item index from the Tag picks the item's ratingVotes label out of DataList1's
            // child controls.
            Label ratingVotes = DataList1.Controls[id_row].FindControl("ratingVotes") as Label;

            Engine.vote4post(ref connection,ref ratingVotes,sender,e,id_post);
            // The cookie lasts 60 days and makes this post's Rating read-only whenever the list is
            // bound again.
            Response.Cookies["vote_" + id_post].Value = "1";
            Response.Cookies["vote_" + id_post].Expires = DateTime.Now.AddDays(60);

            connection.Close();
        }

        protected void Page_Unload(object sender, EventArgs e)
        {
            MyConnection.Close();
        }
    }
}
