namespace simpleBlog
{
    public partial class WebForm9
    {
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
    }
}
