/*
 * Lets an admin create a blog post or edit an existing one, together with the tags linked to it in
 * post_tags. A positive id in the query string switches the FormView to edit mode, points
 * SqlDataSource1 at that post and loads its tag ids into post_tags. GridView1_DataBound then uses
 * those ids to tick the matching tag checkboxes. Without an id, the author box is prefilled with
 * the signed-in user's name, and typing a title fills the alias box through generateAlias. After
 * an insert or an update, setTags rewrites the post's tag links from the ticked rows before the
 * page returns to the article list.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace simpleBlog.Admin
{
    public partial class WebForm5 : System.Web.UI.Page
    {
        #region globalVar

        /// <summary>
        /// Post id as query-string text, set on every edit-mode request, postbacks included, so
        /// redirect can hand it to setTags.
        /// </summary>
        private string posts_id;
        /// <summary>
        /// Tag ids linked to the post being edited, each mapped to true; stays null in insert mode.
        /// </summary>
        private Hashtable post_tags = null;

        /// <summary>
        /// Each character here is replaced by the one at the same index in replacements, so both
        /// arrays must keep the same length.
        /// </summary>
        private char[] patterns = {	' ', 'ľ', 'š', 'č', 'ť', 'ž', 'ý', 'á', 'í', 'é', 'ó', 'ú', 'ĺ', 'ŕ', 'ř', 'ô', 'ě', 'ä', 'ň', 'ď' };
        private char[] replacements = { '-', 'l', 's', 'c', 't', 'z', 'y', 'a', 'i', 'e', 'o', 'u', 'l', 'r', 'r', 'o', 'e', 'a', 'n', 'd' };
        /// <summary>
        /// Whitelist of characters kept in an alias; anything not listed, such as punctuation,
        /// is dropped.
        /// </summary>
        private char[] abeceda = { 'a', '-', 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z',
                                  '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

        #endregion;

        /// <summary>
        ///     Check if the state of the stat is set (not 0), showing up the button for it
        /// </summary>
        /// <param name="stat"></param>
        /// <returns>true if stat is not 0</returns>
        protected bool ObsoleteCheckStat(int stat)
        {
            if (stat == 0) return false;
            else return true;
        }

        #region FormView (formular)
        protected void FormView1_ItemUpdating(object sender, FormViewUpdateEventArgs e)
        {

        }

        protected void FormView1_ItemInserting(object sender, FormViewInsertEventArgs e)
        {

        }
        #endregion;

        /// <summary>
        ///  PAGE_LOAD
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            #region PageTitle
            this.Title = Resources.Default.AddPost + " | " + Resources.Default.Title;
            #endregion

            #region EDIT mode

            // if this is "EDIT" mode formView than FILL the TEXTBOXES and other things
            if (System.Convert.ToInt32(Request.QueryString["id"]) > 0)
            {
                if (!IsPostBack) FormView1.DefaultMode = FormViewMode.Edit;
                this.Page.Title = Label1.Text = Resources.Default.EditPost;

                // Only the integer form of the id enters the select text.
                SqlDataSource1.SelectCommand = "SELECT * FROM [posts] WHERE id=" + System.Convert.ToInt32(Request.QueryString["id"]);
                posts_id = Request.QueryString["id"].ToString();

                #region FILL the boxes

                SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
                myConnection.Open();
                SqlCommand myCommand = new SqlCommand("SELECT * FROM [post_tags] WHERE [id_post] = @id", myConnection);
                SqlParameter param = new SqlParameter();
                param.ParameterName = "@id";
                param.Value = posts_id;
                myCommand.Parameters.Add(param);


                // Rebuilt on every edit-mode request, because page fields do not survive between
                // requests, so GridView1_DataBound sees the current links.
                post_tags = new Hashtable();

                // CloseConnection makes closing the reader also close myConnection.
                SqlDataReader rdr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                String id = "";
                while (rdr.Read())
                {
                    id = rdr["id_tag"].ToString();
                    post_tags.Add(id,true);
                }
                rdr.Close();
                myConnection.Close();
                #endregion;                
            }
            #endregion;
            else if (!IsPostBack)
            {
                #region fill editor
                TextBox author = FormView1.FindControl("authorBox") as TextBox;
                try
                {
                    // Membership.GetUser() returns null when nobody is signed in; the resulting
                    // exception is caught and the author becomes Admin.
                    author.Text = System.Web.Security.Membership.GetUser().UserName;
                }
                catch (Exception)
                {
                    author.Text = "Admin";
                }
                #endregion
            }

        }

        protected void GridView1_DataBound(object sender, EventArgs e)
        {
            GridView gv = FormView1.FindControl("GridView1") as GridView;

            foreach (GridViewRow row in gv.Rows )
            {
                CheckBox tagChecked = row.FindControl("tagChecked") as CheckBox;
                HiddenField idTag = row.FindControl("idTag") as HiddenField;

                try
                {
                    // A tag absent from the hashtable yields null, and in insert mode post_tags
                    // itself is null; either way the lookup or the cast throws and the catch
                    // leaves the box unticked.
                    if ((bool)post_tags[idTag.Value])
                        tagChecked.Checked = true;
                }
                catch (Exception)
                {
                    tagChecked.Checked = false;
                }

            }
        }
        
        /// <summary>
        /// Builds a URL alias by lowercasing the title, mapping spaces to hyphens and the listed
        /// accented letters to plain ones, then keeping only whitelisted characters. For example,
        /// "Žltý kôň!" becomes "žltý kôň!", then "zlty-kon!", and the "!" is dropped, giving
        /// "zlty-kon". Accented letters missing from patterns are dropped, not transliterated.
        /// </summary>
        private string generateAlias(string title)
        {
            string URLstring = "";
            title = title.ToLower();

            for (int cnt = 0; cnt < patterns.Length; cnt++)
                title = title.Replace(patterns[cnt], replacements[cnt]);

            char[] chars = title.ToCharArray();

            for (int cnt = 0; cnt < chars.Length; cnt++)
            {
                if (Array.IndexOf(abeceda, chars[cnt]) > -1)
                    URLstring = URLstring + chars[cnt];
            }
            return URLstring;
        }

        /// <summary>
        /// Replaces the post's tag links on one connection: it deletes every post_tags row for the
        /// id, then inserts one row for each ticked checkbox in GridView1.
        /// </summary>
        private void setTags(string _id)
        {
            SqlConnection myConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            myConnection.Open();

            SqlCommand command = new SqlCommand("DELETE FROM [post_tags] WHERE [id_post] = @id", myConnection);
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@id";
            param.Value = _id;
            command.Parameters.Add(param);
            command.ExecuteNonQuery();

            SqlCommand sqlCommand;
            SqlParameter param2;

            // This one @id_post parameter is shared by every insert command.
            SqlParameter param1 = new SqlParameter();
            param1.ParameterName = "@id_post";
            param1.Value = _id;

            GridView gw = FormView1.FindControl("GridView1") as GridView;

            foreach (GridViewRow row in gw.Rows)
            {
                CheckBox tagChecked = row.FindControl("tagChecked") as CheckBox;
                HiddenField idTag = row.FindControl("idTag") as HiddenField;
                if (tagChecked.Checked)
                {
                    sqlCommand = new SqlCommand("INSERT INTO post_tags(id_post,id_tag) VALUES(@id_post, @id_tag)", myConnection);
                    param2 = new SqlParameter();
                    param2.ParameterName = "@id_tag";
                    param2.Value = idTag.Value;
                    sqlCommand.Parameters.Add(param2);
                    sqlCommand.Parameters.Add(param1);

                    sqlCommand.ExecuteNonQuery();
                    // Clearing detaches the shared param1, since an SqlParameter can belong to
                    // only one parameter collection at a time and adding it to the next command
                    // would otherwise throw.
                    sqlCommand.Parameters.Clear();
                    sqlCommand.Dispose();
                }
            }

            myConnection.Close();
        }

        /// <summary>
        /// Runs after an existing post is edited; posts_id comes from the query string read in
        /// Page_Load.
        /// </summary>
        protected void redirect(object sender, EventArgs e)
        {
            setTags(posts_id);
            Response.Redirect("~/Admin/Articles.aspx");
        }

        protected void titleTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox alias = FormView1.FindControl("aliasTextBox") as TextBox;
            TextBox titleTextBox = FormView1.FindControl("titleTextBox") as TextBox;

            alias.Text = generateAlias(titleTextBox.Text);            
        }

        protected void SqlDataSource1_Inserted(object sender, SqlDataSourceStatusEventArgs e)
        {
            // The id the insert command left in its @id parameter, which setTags needs to link the
            // new post's tags.
            string id = e.Command.Parameters["@id"].Value.ToString();
            Response.Write(id);
            setTags(id);
            Response.Redirect("~/Admin/Articles.aspx");
        }
    }
}
