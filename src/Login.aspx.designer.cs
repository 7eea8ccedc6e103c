namespace simpleBlog
{
    public partial class WebForm2
    {
        protected global::System.Web.UI.WebControls.Login Login1;
    }
}
