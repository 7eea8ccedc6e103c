/*
 * Edits one membership user named by the Id query string value. The first load fills the email and
 * approval fields, and the update button writes them back and returns to the user list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;

namespace simpleBlog.Admin
{
    public partial class WebForm14 : System.Web.UI.Page
    {
        private MembershipUserCollection myuser = Membership.GetAllUsers();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["Id"] != null)
            {


                // Filling the fields only on the first load keeps the admin's typed values from
                // being overwritten on the update postback.
                if (!IsPostBack)
                {
                    string userName = Request.QueryString["Id"].ToString();
                    MembershipUser user = myuser[userName];
                    UsernameLabel.Text = user.UserName;
                    EmailText.Text = user.Email;
                    IsApprovedCheck.Checked = user.IsApproved;
                }
            }
            Title = Resources.Default.EditUser + " | " + Resources.Default.Title;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                string userName = Request.QueryString["Id"].ToString();
                MembershipUser user = myuser[userName];

                user.Email = EmailText.Text;


                user.IsApproved = IsApprovedCheck.Checked;
                Membership.UpdateUser(user);
            }
            catch (Exception o)
            {
                // On failure the exception message is written into the response and the page
                // stays, skipping the redirect.
                Response.Write(o.Message);
                return;
            }
            Response.Redirect("~/Admin/User.aspx");
        }
    }
}
