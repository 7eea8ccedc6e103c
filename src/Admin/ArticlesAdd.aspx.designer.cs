namespace simpleBlog.Admin
{
    public partial class WebForm5
    {
        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSourceT;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;

        protected global::System.Web.UI.WebControls.FormView FormView1;

        protected global::AjaxControlToolkit.ToolkitScriptManager ScriptManager1;
    }
}
