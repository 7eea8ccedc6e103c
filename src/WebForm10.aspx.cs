/*
 * Add/edit form for a link category. A positive numeric id in the query string switches the
 * FormView to edit that link_categories row, and saving returns to the category list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
namespace simpleBlog
{
    public class WebForm10 : System.Web.UI.Page
    {
        protected Label Label1;
        protected SqlDataSource SqlDataSource5;
        protected FormView FormView1;

        protected void Page_Load(object sender, EventArgs e)
        {
                Title = Resources.Default.AddCategory + " | " + Resources.Default.Title;
                // Convert.ToInt32 turns a missing id (null) into 0, which keeps the form in insert
                // mode, while a non-numeric id throws. Edit mode is set on every request,
                // postbacks included.
                if (Convert.ToInt32(Request.QueryString["id"]) > 0)
                {

                    FormView1.DefaultMode = FormViewMode.Edit;
                    this.Page.Title = Label1.Text = Resources.Default.EditCategory;
                    SqlDataSource5.SelectCommand = "SELECT * FROM link_categories WHERE id=" + Convert.ToInt32(Request.QueryString["id"]);
                }
        }

        protected void redirect(object sender, EventArgs e)
        {


            Response.Redirect("~/Admin/LinkCategories.aspx");
        }
    }
}
