/*
 * Shows one forum topic with its posts and a form for new posts. Page load either deletes a post,
 * for the admin user with a matching session key, or loads the topic title from the id. On first
 * load only, it also stores a small addition captcha in session. The insert handler checks the
 * typed sum, saves the stripped fields under the topic id set by page load, and reloads the URL.
 * The data-bound handlers format post dates and reveal delete links to the admin user.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace simpleBlog
{
    public partial class WebForm17 : System.Web.UI.Page
    {
        protected int number = 0;
        /// <summary>
        /// Increments a per-request counter and appends a dot, so successive calls return "1.",
        /// "2.", and so on.
        /// </summary>
        protected string NextNumber()
        {
            return (++number)+".";
        }

        MembershipUser mUser = Membership.GetUser();

        private string id;
        private int cap1;
        private int cap2;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The key must equal the current session id, which the delete links embed, so a delete
            // link works only in the session that rendered it.
            if (Request.QueryString["delcom"] != null && mUser != null && (mUser.UserName == "Admin" || mUser.UserName == "admin") && Request.QueryString["key"] == Session.SessionID) // odstraneni prispevku
            {
                del_comment(Request.QueryString["delcom"].ToString());
            }
            else
            {
                if (Request.QueryString["id"] == null)
                {
                    Response.Redirect("~/Topic.aspx");
                }
                else
                {
                    // prapareni sql ptr
                    id = Request.QueryString["id"].ToString();
                    SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
                    connection.Open();
                    SqlCommand SelectCommand = new SqlCommand("SELECT title FROM topic WHERE id = @id", connection);
                    // Add Parameters to SelectCommand                    
                    SelectCommand.Parameters.Add(new SqlParameter("@id", id));
                    try
                    {
                        // ExecuteScalar yields null when no topic matches, and Convert.ToString
                        // makes that an empty string, which the check below turns into a redirect.
                        topicLabel.Text = Convert.ToString(SelectCommand.ExecuteScalar());
                    }
                    finally
                    {
                        connection.Close();
                    }
                    if (topicLabel.Text == "")
                        Response.Redirect("~/Topic.aspx");

                    // generovanie % pre captchu
                    if (!IsPostBack)
                    {
                        Random rand = new Random();
                        // The operands run from 0 to 5 and from 0 to 7, so the stored sum lies
                        // between 0 and 12.
                        cap1 = rand.Next(6);
                        cap2 = rand.Next(8);

                        Session["sum"] = cap1 + cap2;
                        captcha1.Text = cap1.ToString();
                        captcha2.Text = cap2.ToString();
                    }
                }
            }
        }

        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HyperLink link = e.Item.FindControl("HyperLink1") as HyperLink;
            DataRowView dataRowView = e.Item.DataItem as DataRowView;
            link.NavigateUrl = "~/ShowPost.aspx?id=" + dataRowView["id"].ToString();
        }

        protected void InsertButton_Click(object sender, EventArgs e)
        {
            // A missing session sum or a wrong answer returns silently with nothing saved. The
            // match is on exact text, so " 7" fails where "7" passes.
            if (Session["sum"] == null || captcha.Text != Session["sum"].ToString()) return;

            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            connection.Open();
            SqlCommand command = new SqlCommand("INSERT INTO [forum_post] ([id_topic], [name], [email], [text]) VALUES (@id_topic, @name, @email, @text)", connection);
            // id was set by page load earlier in this same postback, which is why the insert can
            // use it.
            command.Parameters.Add(new SqlParameter("@id_topic", id));
            // Add Parameters to command 
            SqlParameter param1 = new SqlParameter();
            param1.ParameterName = "@name";
            param1.Value = Engine.StripHTML(nameTextBox.Text);
            command.Parameters.Add(param1);

            SqlParameter param2 = new SqlParameter();
            param2.ParameterName = "@email";
            param2.Value = Engine.StripHTML(emailTextBox.Text);
            command.Parameters.Add(param2);

            SqlParameter param3 = new SqlParameter();
            param3.ParameterName = "@text";
            param3.Value = Engine.StripHTML(textTextBox.Text);            
            command.Parameters.Add(param3);

            try
            {
                command.ExecuteNonQuery();
            }
            finally
            {
                connection.Close();
            }
            Response.Redirect(Request.Url.ToString());  // reload strany, inak sa formular posle 2x
        }

        protected void DataList1_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            Label insertedLabel = e.Item.FindControl("insertedLabel") as Label;
            DataRowView dataRowView = e.Item.DataItem as DataRowView;
            HyperLink link = e.Item.FindControl("delLink") as HyperLink;

            // formatovanie datumu do normalneho tvaru (Po 30.4.2010 o 12:36)
            string[] inserted = dataRowView["inserted"].ToString().Split(' ');
            // Expects four space-separated parts, for example "30. 4. 2010 12:36:00". The month
            // part "4." becomes "4 ", which int.Parse accepts, giving index 3 into the month
            // names. The label then reads "30. " plus the month plus " 2010 o 12:36".
            int mon = int.Parse(inserted[1].Replace('.', ' '));
            string[] time = inserted[3].Split(':');
            insertedLabel.Text = inserted[0] + " " + Engine.months_full[mon - 1] + " " + inserted[2] + " o " + time[0]+":"+time[1];

            if ((mUser != null) && (mUser.UserName == "Admin" || mUser.UserName == "admin"))
            {
                link.Visible = true;
                // The link points back to this page with the post id and the session id as key,
                // matching the check in page load.
                link.NavigateUrl = "/Forum.aspx?delcom=" + dataRowView["id"].ToString() + "&key=" + Session.SessionID;
            }
        }
        // odstranenie prispevku 
        private void del_comment(string id)
        {
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            connection.Open();
            // Create Instance of Connection and Command Object
            SqlCommand DeleteCommand = new SqlCommand("DELETE FROM [forum_post] WHERE [id] = @id", connection);
            // Add Parameters to DeleteCommand 
            SqlParameter param = new SqlParameter();
            param.ParameterName = "@id";
            param.Value = id;
            DeleteCommand.Parameters.Add(param);
            try
            {
                DeleteCommand.ExecuteNonQuery();
            }
            finally
            {
                connection.Close();
            }
            // Returns to the page where the delete was clicked, or to the topic list when no
            // referrer is sent.
            Response.Redirect(Request.UrlReferrer == null ? "~/Topic.aspx" : Request.UrlReferrer.ToString());
        }
    }
}
