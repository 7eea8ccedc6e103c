namespace simpleBlog
{
    public partial class WebForm4
    {
        protected global::System.Web.UI.WebControls.Label titleLabel;
        protected global::System.Web.UI.WebControls.Label textLabel;
    }
}
