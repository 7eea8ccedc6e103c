namespace simpleBlog.Admin
{
    public partial class WebForm4
    {
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
