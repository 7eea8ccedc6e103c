/*
 * Serves one form for both adding and editing a category. The page starts in insert mode and
 * switches to edit mode only when a positive id arrives in the query string. After the form's
 * event is handled, the user goes back to the category list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace simpleBlog.Admin
{
    public partial class WebForm3 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.Title = Resources.Default.AddCategory + " | " + Resources.Default.Title;
            // Convert.ToInt32 turns a missing id into 0, which keeps insert mode and the add
            // title. For example, ?id=7 switches to edit mode and loads row 7.
            if (Convert.ToInt32(Request.QueryString["id"]) > 0)
            {
                FormView1.DefaultMode = FormViewMode.Edit;
                Page.Title = Label1.Text = Resources.Default.EditCategory;
                // modifikuje sa select command datasource-kontrolu 
                SqlDataSource1.SelectCommand = "SELECT * FROM categories WHERE id=" + Convert.ToInt32(Request.QueryString["id"]);
            }
        }

        // po naplneni formulara je user presmerovany na zoznam kategorii
        protected void redirect(object sender, EventArgs e)
        {
            Response.Redirect("~/Admin/Categories.aspx");
        }
    }
}
