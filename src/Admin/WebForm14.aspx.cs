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


                if (!IsPostBack)
                {
                    string Index = Request.QueryString["Id"].ToString();
                    MembershipUser User = myuser[Index];
                    UsernameLabel.Text = User.UserName;
                    EmailText.Text = User.Email;
                    IsApprovedCheck.Checked = User.IsApproved;
                }
            }
            Title = Resources.Default.EditUser + " | " + Resources.Default.Title;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {
                string Index = Request.QueryString["Id"].ToString();
                MembershipUser User = myuser[Index];

                User.Email = EmailText.Text;


                User.IsApproved = IsApprovedCheck.Checked;
                Membership.UpdateUser(User);
            }
            catch (Exception o)
            {
                Response.Write(o.Message);
                return;
            }
            Response.Redirect("~/Admin/User.aspx");
        }
    }
}
