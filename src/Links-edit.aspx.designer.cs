namespace simpleBlog
{
    public partial class WebForm12
    {
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource5;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource6;
        protected global::System.Web.UI.WebControls.FormView FormView1;
    }
}
