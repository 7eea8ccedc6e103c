/*
 * On each load, sets the page title to the localized posts caption, a bar, then the site title.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace simpleBlog.Admin
{
    public partial class WebForm4 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = Resources.Default.Posts + " | " + Resources.Default.Title;
        }
    }
}
