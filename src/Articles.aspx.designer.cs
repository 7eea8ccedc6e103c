namespace simpleBlog
{
    public partial class WebForm6
    {
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
    }
}
