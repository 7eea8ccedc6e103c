/*
 * Lists membership users in a grid and deletes a user whose name arrives in the delete query
 * string value. After the grid binds, each row's status text becomes an accept icon or a padlock
 * icon.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

namespace simpleBlog.Admin
{
    public partial class WebForm12 : System.Web.UI.Page
    {
        private MembershipUserCollection allRegisteredUsers = Membership.GetAllUsers();
        private MembershipUserCollection myuser = Membership.GetAllUsers();




        public void RefreshGridview()
        {

            gvUsers.DataSource = Membership.GetAllUsers();
            gvUsers.DataBind();

        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // A delete request removes the named user unless the name is exactly Admin. It then
            // redirects to the bare page so a browser refresh does not repeat the delete. The
            // redirect ends the request, so the binding below is skipped.
            if (Request.QueryString["delete"] != null)
            {
                if (Request.QueryString["delete"].ToString() != "Admin")
                    Membership.DeleteUser(Request.QueryString["delete"].ToString());
                Response.Redirect("~/Admin/User.aspx");
            }

            BindAllUsers(true);
            Title = Resources.Default.Users + " | " + Resources.Default.Title;
        }

        private void BindAllUsers(bool reloadAllUsers)
        {
            MembershipUserCollection users = null;
            
            if (reloadAllUsers)
                users = Membership.GetAllUsers();
            users = allRegisteredUsers;


            gvUsers.DataSource = users;
            gvUsers.DataBind();
        }

        /// <summary>
        /// Boolean.Parse throws unless Label3 holds True or False, so the row template must bind a
        /// boolean there. True shows the accept icon and false shows the padlock.
        /// </summary>
        protected void gvUsers_DataBound(object sender, EventArgs e)
        {
            foreach (GridViewRow myrow in gvUsers.Rows)
            {
                Label l = (Label)myrow.FindControl("Label3");
                Image i = (Image)myrow.FindControl("Image1");
                bool isTrue = Boolean.Parse(l.Text);
                if (isTrue)
                {
                    i.ImageUrl = "~/gfx/icon_accept.gif";
                }
                else
                {
                    i.ImageUrl = "~/gfx/icon_padlock.gif";
                }

            }
        }
    }
}
