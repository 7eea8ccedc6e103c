namespace simpleBlog
{
    public partial class WebForm1
    {
        protected global::System.Web.UI.WebControls.PlaceHolder noItems;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.DataList DataList1;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;

        protected global::System.Web.UI.WebControls.HyperLink newerLink;

        protected global::System.Web.UI.WebControls.HyperLink olderLink;
    }
}
