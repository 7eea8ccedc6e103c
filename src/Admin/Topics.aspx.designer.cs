namespace notebook
{
    public partial class WebForm1
    {
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.GridView GridView2;
    }
}
