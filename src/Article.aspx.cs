/*
 * Shows one blog post chosen by its alias or id, counts a hit, and renders its tags, star rating,
 * comments and a comment form with an addition captcha. Page_Load loads the post id into a field,
 * and the comment and rating handlers read it later in the same postback because event handlers
 * run after Page_Load. A delcom query value deletes a comment instead and redirects. The comment
 * links, edit link and form fields depend on whether the member is Admin or admin, the post's
 * author, a comment's author, or anonymous.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using AjaxControlToolkit;
using System.Web.Security;

namespace simpleBlog
{
    public partial class WebForm3 : System.Web.UI.Page
    {
        /// <summary>
        /// Per-request counter behind NextNumber, so the calls return 1., 2., 3. and so on.
        /// </summary>
        protected int number = 0;

        /// <summary>
        /// Filled from the post_ratings aggregate; both stay 0 when the post has no ratings.
        /// </summary>
        int rating_sum = 0;
        int rating_count = 0;


        protected string NextNumber()
        {

            return ++number + ".";
        }

        /// <summary>
        /// Post id as text, read in Page_Load; it is empty until a post row is read.
        /// </summary>
        string id;

        /// <summary>
        /// The author check sits inside the DELETE itself and compares names case-insensitively, so
        /// for a non-admin a link to someone else's comment deletes nothing. Afterwards the browser
        /// returns to the referring page, or to Default.aspx when there is none.
        /// </summary>
        private void del_comment(string id)
        {
            MembershipUser user = Membership.GetUser();
            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);

            con.Open();

            // only the admin or the comment's author, as the delete link is shown
            SqlCommand comm = new SqlCommand("DELETE FROM [comments] WHERE [id] = @id AND (@admin = 1 OR LOWER([name]) = LOWER(@name))", con);

            SqlParameter p1 = new SqlParameter();
            p1.ParameterName = "@id";
            p1.Value = id;
            comm.Parameters.Add(p1);
            comm.Parameters.AddWithValue("@admin", (user.UserName == "Admin" || user.UserName == "admin") ? 1 : 0);
            comm.Parameters.AddWithValue("@name", user.UserName);
            try
            {
                comm.ExecuteNonQuery();
            }
            finally
            {
                con.Close();
            }

            Response.Redirect(Request.UrlReferrer == null ? "~/Default.aspx" : Request.UrlReferrer.ToString());

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Rating1.Attributes.Add("onclick", "return false;");
            // Deletion needs a signed-in member and a key equal to the session id, which
            // DataList1_ItemDataBound writes into every delete link. A link therefore works only
            // in the session that rendered it.
            if (Request.QueryString["delcom"] != null && Membership.GetUser() != null && Request.QueryString["key"] == Session.SessionID)
            {
                del_comment(Request.QueryString["delcom"].ToString());
            }
            else
            {
                

                captcha.Attributes.Add("onclick", "this.value = '';");


                SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
                con.Open();
                SqlCommand comm;

                // An alias in the query string takes precedence over id.
                if (Request.QueryString["alias"] != null)
                {
                    comm = new SqlCommand("SELECT posts.subtitle,posts.id_author, posts.inserted,posts.id, posts.title, posts.id_category,posts.text, categories.title AS kategoria FROM categories INNER JOIN posts ON categories.id = posts.id_category WHERE (posts.alias = @alias)", con);
                    SqlParameter p1 = new SqlParameter();
                    p1.ParameterName = "@alias";
                    p1.Value = Request.QueryString["alias"];
                    comm.Parameters.Add(p1);
                }
                else
                {
                    comm = new SqlCommand("SELECT posts.subtitle,posts.id_author, posts.inserted,posts.id, posts.title, posts.id_category,posts.text, categories.title AS kategoria FROM categories INNER JOIN posts ON categories.id = posts.id_category WHERE (posts.id = @id)", con);
                    SqlParameter p1 = new SqlParameter();
                    p1.ParameterName = "@id";
                    p1.Value = Request.QueryString["id"];
                    comm.Parameters.Add(p1);

                }
                try
                {
                    // SingleRow yields at most one row. If nothing matches, the title stays empty
                    // and the check after the try redirects.
                    SqlDataReader reader = comm.ExecuteReader(System.Data.CommandBehavior.SingleRow);

                    string inserted = "";
                    id = "";
                    while (reader.Read())
                    {
                        this.Page.Title = titleLabel.Text = reader["title"].ToString();
                        this.Page.Title += " | " + Resources.Default.Title;
                        textLabel.Text = reader["text"].ToString();
                        inserted = reader["inserted"].ToString();
                        id = reader["id"].ToString();
                        authorLink.Text = reader["id_author"].ToString();
                    }
                    // Only these four accented letters are replaced with plain ones before the
                    // author name is URL-encoded into the filter link.
                    authorLink.NavigateUrl = "~/Default.aspx?author=" + HttpUtility.UrlEncode(authorLink.Text.Replace('á', 'a').Replace('Ž', 'Z').Replace('č', 'c').Replace('í', 'i'));
                    dateLabel.Text = inserted;

                    // Gives the comment data source this post's id as an Int32 parameter; comments
                    // come back oldest first.
                    Parameter p = new Parameter();
                    p.Name = "id";
                    p.DefaultValue = id;
                    p.Type = TypeCode.Int32;
                    SqlDataSource2.SelectParameters.Add(p);
                    SqlDataSource2.SelectCommand = "SELECT * FROM [comments] WHERE ([id_post] = @id) ORDER BY [inserted]";

                    SqlCommand u = new SqlCommand("UPDATE posts SET [hits] = [hits] + 1 WHERE [id] = @id", con);
                    // A SqlConnection permits one open reader unless MARS is enabled, so the
                    // reader is closed before the update and later queries share the connection.
                    reader.Close();

                    SqlParameter p2 = new SqlParameter();
                    p2.ParameterName = "@id";
                    p2.Value = id;
                    u.Parameters.Add(p2);

                    // Page_Load reaches this line on postbacks too, so rating or commenting also
                    // adds a hit.
                    u.ExecuteNonQuery();

                    // Tag rendering gets the still-open connection and the tag controls.
                    Engine.getTags4post(ref con, id, ref tagHolder, ref tagyLabel);

                    //rating

                    SqlCommand c = new SqlCommand("SELECT SUM(rating) AS suma, COUNT(*) AS pocet FROM post_ratings WHERE id_post = @id", con);
                    SqlParameter p3 = new SqlParameter();
                    p3.Value = id;
                    p3.ParameterName = "@id";
                    c.Parameters.Add(p3);
                    SqlDataReader r = c.ExecuteReader(System.Data.CommandBehavior.SingleRow);
                    while (r.Read())
                    {
                        try
                        {
                            // With no ratings SUM is NULL, so the empty text fails Convert.ToInt32
                            // and the catch leaves both values at 0.
                            rating_sum = Convert.ToInt32(r["suma"].ToString());
                            rating_count = Convert.ToInt32(r["pocet"].ToString());
                        }
                        catch (Exception) { }
                    }
                    r.Close();

                    if (rating_count == 0)
                    {
                        Rating1.CurrentRating = 0;
                        ratingVotes.Text = "0";
                    }
                    else
                    {
                        // Integer division truncates: a sum of 14 over 4 votes shows 3 stars, not
                        // 3.5.
                        Rating1.CurrentRating = rating_sum / rating_count;
                        ratingVotes.Text =  rating_count.ToString();
                        if (rating_count == 1)
                            hlasovLabel.Text = Resources.Default.Vote ;
                        else if (rating_count > 1)
                            hlasovLabel.Text = Resources.Default.Votes ;
                    }


                    // The vote_ cookie that Rating1_Changed sets for this id makes the rating
                    // read-only for the cookie's 60-day lifetime.
                    if (Request.Cookies["vote_" + id] != null)
                    {
                        Rating1.ReadOnly = true;
                    }
                }
                catch (Exception)
                {
                    // Any failure while loading sends the visitor to Default.aspx, and the finally
                    // block still closes the connection.
                    Response.Redirect("Default.aspx");
                }
                finally
                {
                    con.Close();
                }

                // An empty title means no post row was read.
                if (titleLabel.Text == "")
                    Response.Redirect("Default.aspx");

                upravitLink.NavigateUrl = "~/Admin/ArticlesAdd.aspx?id=" + id;


                // Anonymous visitors get no edit link. Admin or admin always gets it, and another
                // member gets it only when the name matches the author text case-insensitively.
                MembershipUser user = Membership.GetUser();

                if (user == null)
                {
                    upravitLink.Visible = false;
                }
                else
                {
                    // Members comment under their locked account name and email, the same name
                    // that del_comment and the delete links compare against.
                    nameTextBox.Text = user.UserName;
                    nameTextBox.ReadOnly = true;
                    emailTextBox.Text = user.Email;
                    emailTextBox.ReadOnly = true;

                    if (user.UserName != "Admin" && user.UserName != "admin")
                    {
                        if (user.UserName.ToLower() == authorLink.Text.ToLower())
                        {
                            upravitLink.Visible = true;
                        }
                        else
                        {
                            upravitLink.Visible = false;
                        }
                    }
                    else
                    {
                        upravitLink.Visible = true;
                    }
                }


                // The sum is set only on the first load, so InsertButton_Click checks against the
                // numbers shown. cap1 runs from 0 to 5 and cap2 from 0 to 7; for example, 3 and 5
                // expect 8.
                if (!IsPostBack)
                {
                    Random r = new Random();
                    cap1 = r.Next(6);
                    cap2 = r.Next(8);
                    Session["sum"] = (cap1 + cap2);
                    captcha1.Text = cap1.ToString();
                    captcha2.Text = cap2.ToString();
                }
            }
        }

        /// <summary>
        /// Fills the sending TextBox from the id query value only; an alias is not read here.
        /// </summary>
        protected void setPostID(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            t.Text = Request.QueryString["id"];
        }

        int cap1;
        int cap2;


        protected void InsertButton_Click(object sender, EventArgs e)
        {
            // A wrong answer or an expired session returns silently. The comparison is exact text,
            // so 8 with a trailing space fails.
            if (Session["sum"] == null || captcha.Text != Session["sum"].ToString())
                return;

            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);

            con.Open();

            SqlCommand comm = new SqlCommand("INSERT INTO [comments] ([id_post], [name], [email], [text], [ip]) VALUES (@id_post, @name, @email, @text, @ip)", con);

            SqlParameter p1 = new SqlParameter();
            p1.ParameterName = "@id_post";
            p1.Value = id;
            comm.Parameters.Add(p1);

            SqlParameter p2 = new SqlParameter();
            p2.ParameterName = "@name";
            // Name, email and text pass through Engine.StripHTML before storage, and the client IP
            // is stored with them.
            p2.Value =  Engine.StripHTML(nameTextBox.Text);
            comm.Parameters.Add(p2);

            SqlParameter p3 = new SqlParameter();
            p3.ParameterName = "@email";
            p3.Value = Engine.StripHTML(emailTextBox.Text);
            comm.Parameters.Add(p3);

            SqlParameter p4 = new SqlParameter();
            p4.ParameterName = "@text";
            p4.Value =  Engine.StripHTML(textTextBox.Text);
            comm.Parameters.Add(p4);


            SqlParameter p5 = new SqlParameter();
            p5.ParameterName = "@ip";
            p5.Value = Request.UserHostAddress;
            comm.Parameters.Add(p5);

            try
            {
                comm.ExecuteNonQuery();
            }
            finally
            {
                con.Close();
            }

            // Redirecting to the same URL turns the postback into a fresh GET. That reloads the
            // comments, draws a new captcha and keeps a refresh from posting again.
            Response.Redirect(Request.Url.ToString());

        }

        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {

            // Runs once per comment, and any bound item hides noComms, so the no-comments label
            // remains only when the list is empty.
            HyperLink hl = e.Item.FindControl("delLink") as HyperLink;

            System.Data.DataRowView drv = e.Item.DataItem as System.Data.DataRowView;

            Literal textLabel = e.Item.FindControl("textLabel") as Literal;

            noComms.Visible = false;
            textLabel.Text = Engine.parseComment(drv["text"].ToString());

            // Items whose template has no delLink skip the delete logic.
            if (hl == null)
                return;


            // The link carries the comment id and the session id that Page_Load checks.
            hl.NavigateUrl = "~/Article.aspx?delcom=" + drv["id"].ToString() + "&key=" + Session.SessionID;

            MembershipUser user = Membership.GetUser();

            if (user == null)
                return;

            // The link is only ever made visible here, for Admin, admin or the comment's author;
            // otherwise it keeps the template's visibility.
            if (user.UserName == "Admin" || user.UserName == "admin")
                hl.Visible = true;
            if (user.UserName.ToLower() == drv["name"].ToString().ToLower())
                hl.Visible = true;
        }
        protected void Rating1_Changed(object sender, RatingEventArgs e)
        {
            // Sets the 60-day vote cookie for the id loaded by Page_Load in this postback, then
            // hands the open connection to Engine.vote4post.
            Response.Cookies["vote_" + id].Value = "1";
            Response.Cookies["vote_" + id].Expires = DateTime.Now.AddDays(60);

            SqlConnection con = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            con.Open();

            Engine.vote4post(ref con, ref ratingVotes, sender, e, id);

            con.Close();
        }


    }

}
