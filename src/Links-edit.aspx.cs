/*
 * Shares one form between adding and editing a link. It switches to edit mode and loads the row
 * when a positive id is given, and sends the user to the admin link list afterwards.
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
    public partial class WebForm12 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing id converts to 0 and keeps insert mode; the page title is set only in edit
            // mode.
            if (Convert.ToInt32(Request.QueryString["id"]) > 0)
            {
                FormView1.DefaultMode = FormViewMode.Edit;
                Page.Title = Label1.Text = Resources.Default.EditLink;
                // modifikuje sa select command datasource-kontrolu 
                SqlDataSource5.SelectCommand = "SELECT * FROM links WHERE id=" + Convert.ToInt32(Request.QueryString["id"]);
            }
        }

        // po naplneni formulara je user presmerovany na zoznam odkazov
        protected void redirect(object sender, EventArgs e)
        {
            Response.Redirect("~/Admin/Links.aspx");
        }
    }
}
