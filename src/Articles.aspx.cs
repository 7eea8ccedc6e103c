/*
 * Edits the tag set of one post. Page load reads the post id and caches that post's tag ids in a
 * hashtable on every request, including postbacks. The grid's data-bound handler uses that table
 * to tick each tag row. The save handler deletes all of the post's tag links, inserts one for each
 * ticked row, then returns to the post list. Both handlers rely on posts_id being set by page load
 * first.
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
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;

namespace simpleBlog
{
    public partial class WebForm6 : System.Web.UI.Page
    {
        private string posts_id;
        /// <summary>
        /// Keys are tag ids as strings, and every value is true; a tag absent from the table is not
        /// assigned to the post.
        /// </summary>
        private System.Collections.Hashtable post_tags;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.Title = Resources.Default.PostTags + " | " + Resources.Default.Title;

            // Response.Redirect ends the request here, so the next line never runs with a null id.
            if (Request.QueryString["id"] == null) Response.Redirect("~/Admin/Articles.aspx");
            posts_id = Request.QueryString["id"].ToString();

            // ziskani priradenych tagov
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            connection.Open();

            SqlCommand SelectCommand = new SqlCommand("SELECT * FROM [post_tags] WHERE [id_post] = @id", connection);
            SqlParameter param1 = new SqlParameter();
            param1.ParameterName = "@id";
            param1.Value = posts_id;
            SelectCommand.Parameters.Add(param1);

            post_tags = new System.Collections.Hashtable();
            SqlDataReader reader = SelectCommand.ExecuteReader(CommandBehavior.CloseConnection);
            string id = "";
            while (reader.Read())
            {
                id = reader["id_tag"].ToString();
                // Hashtable.Add throws on a duplicate key, so two link rows with the same tag for
                // this post would make the page fail.
                post_tags.Add(id, true);
            }
            reader.Close();
            connection.Close();
        }

        // pri zoznamu tagov testuje, ci je pri nom zakliknuta checkbox-ka
        protected void GridView1_DataBound(object sender, EventArgs e)
        {
            CheckBox tagChecked;
            HiddenField idTag;

            foreach (GridViewRow row in GridView1.Rows)
            {
                tagChecked = row.FindControl("tagChecked") as CheckBox;
                idTag = row.FindControl("idTag") as HiddenField;
                try
                {
                    // For a tag not in the table, the indexer returns null and the cast to bool
                    // throws. The catch turns that into an unticked box.
                    if ((bool)post_tags[idTag.Value]) tagChecked.Checked = true;
                }
                catch (Exception exc)
                {
                    tagChecked.Checked = false;                    
                }
            }        
        }

        // ulozi vymenene tagy, vymaze stare
        protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
        {
            CheckBox tagChecked;
            HiddenField idTag;

            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            connection.Open();

             // vymaz stare tagy
            SqlCommand DeleteCommand = new SqlCommand("DELETE FROM [post_tags] WHERE [id_post] = @id", connection);
            SqlParameter param2 = new SqlParameter();
            param2.ParameterName = "@id";
            param2.Value = posts_id;
            DeleteCommand.Parameters.Add(param2);
            // Deleting first and then reinserting the ticked rows makes the stored set match the
            // boxes exactly. Unticking everything leaves the post with no tags.
            DeleteCommand.ExecuteNonQuery();

            SqlCommand command;
            SqlParameter param1;
            // This single post id parameter is created once and shared by every insert in the
            // loop.
            SqlParameter param3 = new SqlParameter();
            param3.ParameterName = "@id_post";
            param3.Value = posts_id;

            foreach (GridViewRow row in GridView1.Rows)
            {
                tagChecked = row.FindControl("tagChecked") as CheckBox;
                idTag = row.FindControl("idTag") as HiddenField;
                if (tagChecked.Checked)
                {                    
                    command = new SqlCommand("INSERT INTO post_tags(id_post,id_tag) VALUES(@id_post, @id_tag)", connection);

                    param1 = new SqlParameter();
                    param1.ParameterName = "@id_tag";
                    param1.Value = idTag.Value;
                    command.Parameters.Add(param1);
                    command.Parameters.Add(param3);

                    command.ExecuteNonQuery();
                    // A SqlParameter can belong to only one parameter collection at a time.
                    // Clearing detaches the shared post id parameter so the next insert can add it
                    // again.
                    command.Parameters.Clear();
                    command.Dispose();
                }                
            }

            connection.Close();

            Response.Redirect("~/Admin/Articles.aspx");
        }
    }
}
