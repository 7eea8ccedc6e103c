namespace simpleBlog
{
    public partial class WebForm3
    {
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.Label titleLabel;
        protected global::System.Web.UI.WebControls.Label dateLabel;
        protected global::System.Web.UI.WebControls.HyperLink authorLink;
        protected global::System.Web.UI.WebControls.Literal textLabel;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::AjaxControlToolkit.Rating Rating1;
        protected global::System.Web.UI.WebControls.Label ratingVotes;
        protected global::System.Web.UI.WebControls.Label hlasovLabel;
        protected global::System.Web.UI.WebControls.Label tagyLabel;
        protected global::System.Web.UI.WebControls.PlaceHolder tagHolder;
        protected global::System.Web.UI.WebControls.HyperLink upravitLink;
        protected global::System.Web.UI.WebControls.Image Image4;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource2;
        protected global::System.Web.UI.WebControls.Label noComms;
        protected global::System.Web.UI.WebControls.DataList DataList1;
        protected global::System.Web.UI.WebControls.TextBox nameTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox emailTextBox;
        protected global::System.Web.UI.WebControls.TextBox captcha;
        protected global::System.Web.UI.WebControls.Label captcha1;
        protected global::System.Web.UI.WebControls.Label captcha2;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected global::System.Web.UI.WebControls.TextBox textTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator3;
        protected global::System.Web.UI.WebControls.ImageButton ImageButton1;
        protected global::System.Web.UI.WebControls.LinkButton InsertButton;
    }
}
