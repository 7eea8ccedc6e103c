/*
 * Sets the browser title of the admin links page from the Links and Title resource strings; the
 * grid and its data source do all the data work.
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
    public class WebForm11 : System.Web.UI.Page
    {
        protected SqlDataSource SqlDataSource1;
        protected GridView GridView1;

        protected void Page_Load(object sender, EventArgs e)
        {

            Title = Resources.Default.Links + " | " + Resources.Default.Title;
        }
    }
}
