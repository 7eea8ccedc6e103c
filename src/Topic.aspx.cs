/*
 * Sets the topic list title and points each repeated topic's link at the forum page for that
 * topic.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace simpleBlog
{
    public partial class WebForm15 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.Title = Resources.Default.Topics + " | " + Resources.Default.Title;
        }

        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HyperLink link = e.Item.FindControl("HyperLink1") as HyperLink;
            DataRowView dataRowView = e.Item.DataItem as DataRowView;
            // For a row with id 4, the link becomes ~/Forum.aspx?id=4.
            link.NavigateUrl = "~/Forum.aspx?id=" + dataRowView["id"].ToString();
        }
    }
}
