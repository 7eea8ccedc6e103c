namespace simpleBlog.Admin
{
    public partial class WebForm13
    {
        protected global::System.Web.UI.WebControls.ChangePassword ChangePassword1;
    }
}
