namespace simpleBlog
{
    public partial class WebForm17
    {
        protected global::System.Web.UI.WebControls.Label topicLabel;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.TextBox nameTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox emailTextBox;
        protected global::System.Web.UI.WebControls.TextBox captcha;
        protected global::System.Web.UI.WebControls.Label captcha1;
        protected global::System.Web.UI.WebControls.Label captcha2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.TextBox textTextBox;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.LinkButton InsertButton;
    }
}
