/*
 * Add/edit form for a topic. An id in the query string puts the FormView in edit mode on that
 * topic row, and saving returns to the topics list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace notebook
{
    public class WebForm16 : System.Web.UI.Page
    {
        protected Label Label1;
        protected SqlDataSource SqlDataSource1;
        protected FormView FormView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = Resources.Default.AddTopic + " | " + Resources.Default.Title;
            if (Request.QueryString["id"] != null)
            {
                FormView1.DefaultMode = FormViewMode.Edit;
                this.Page.Title = Label1.Text = Resources.Default.EditTopic;
                // Edit mode is chosen whenever id is present, on every request. A non-numeric id,
                // empty included, makes Convert.ToInt32 throw, so only an integer reaches the
                // query text.
                SqlDataSource1.SelectCommand = "SELECT * FROM [topic] WHERE id=" + Convert.ToInt32(Request.QueryString["id"]);

            }

        }

        protected void redirect(object sender, EventArgs e)
        {


            Response.Redirect("~/Admin/Topics.aspx");
        }


    }
}
