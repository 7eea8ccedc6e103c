/*
 * On each load, sets the page title to the localized link categories caption, a bar, then the site
 * title.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace simpleBlog
{
    public partial class WebForm9 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = Resources.Default.LinkCategories + " | " + Resources.Default.Title;
        }
    }
}
