/*
 * Master page logic run for every content page. It sets menu visibility from the signed-in user
 * and fills the tag cloud, link list and calendar through Engine over one shared open connection.
 * It also builds the URLs in the menu, post and comment repeaters from each row's alias or id.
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
    public partial class template : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            MembershipUser mUser = null;
            try
            {
                // Any exception from the membership lookup is swallowed, leaving mUser null, so
                // the visitor is treated as anonymous.
                mUser = Membership.GetUser(); // overenie prihlasenia
            }
            catch (Exception exc)
            {
            }
            if (mUser == null)
            {
                loginMenu.Visible = true;
                AdminMenu.Visible = false;
                UserMenu.Visible = false;
            }
            else
            {
                loginMenu.Visible = false;

                // Users named Admin or admin get the admin menu; any other signed-in user gets the
                // user menu.
                if (mUser.UserName != "Admin" && mUser.UserName != "admin")
                {
                    AdminMenu.Visible = false;
                    UserMenu.Visible = true;
                }
                else
                {
                    AdminMenu.Visible = true;
                    UserMenu.Visible = false;
                }
            }
            // This runs after both branches, so the login menu ends hidden for every visitor.
            loginMenu.Visible = false;
            

            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            // The connection is opened once and passed to all three Engine calls, which must
            // finish before the close below.
            connection.Open();

            Engine.getTags(ref tagClouds, ref connection);
            Engine.getLinks(ref linkHolder, ref connection);

            kalendarHolder.Text = Engine.getCalendar(ref connection);
            
            connection.Close();
        }
        // dynamicke menu - link1
        protected void Repeater2_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HyperLink link = e.Item.FindControl("HyperLink2") as HyperLink;
            DataRowView dataRowView = e.Item.DataItem as DataRowView;
            // A row with alias about gives ~/page/about.aspx.
            link.NavigateUrl = "~/page/" + dataRowView["alias"].ToString() + ".aspx";
        }

        // dynamicke menu - link2
        protected void Repeater3_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HyperLink link = e.Item.FindControl("HyperLink5") as HyperLink;
            DataRowView dataRowView = e.Item.DataItem as DataRowView;
            link.NavigateUrl = "~/Default.aspx?id=" + dataRowView["id"].ToString();
        }

        protected void Repeater1_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HyperLink link = e.Item.FindControl("postLink") as HyperLink;
            DataRowView dataRowView = e.Item.DataItem as DataRowView;
            // Post links use the alias rather than the id, so a row with alias my-post gives
            // ~/article/my-post.aspx.
            link.NavigateUrl = "~/article/" + dataRowView["alias"].ToString() + ".aspx";
        }

        protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
        {

        }

        protected void Repeater5_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            HyperLink link = e.Item.FindControl("commentLink") as HyperLink;
            DataRowView dataRowView = e.Item.DataItem as DataRowView;
            // The com_ anchor plus the row id targets that comment on the article page, for
            // example ~/article/my-post.aspx#com_12.
            link.NavigateUrl = "~/article/" + dataRowView["alias"].ToString() + ".aspx#com_"+dataRowView["id"].ToString();
            // vytiahnutie textu prispevku a 50 znakov z nej ziskat
            string text = Engine.parseText(Engine.shortenText(dataRowView["text"].ToString(),50));
            // The trailing " ... " is added to every entry, whatever the length of the text.
            link.Text = text+" ... ";
        }
    }
}
