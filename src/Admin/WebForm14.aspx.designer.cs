namespace simpleBlog.Admin
{
    public partial class WebForm14
    {
        protected global::System.Web.UI.WebControls.Label UsernameLabel;
        protected global::System.Web.UI.WebControls.TextBox EmailText;
        protected global::System.Web.UI.WebControls.CheckBox IsApprovedCheck;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.Button btn_Update;
    }
}
