namespace simpleBlog.Admin
{
    public partial class WebForm6
    {
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.HtmlControls.HtmlInputFile Upload;
        protected global::System.Web.UI.WebControls.RadioButtonList velkost;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
