/*
 * Adds client-side behavior to the text boxes inside the login control's template and sets the
 * page title.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace simpleBlog
{
    public partial class WebForm2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // nastavenie onclick a onkeydown pre textboxy
            Button LoginButton = Login1.FindControl("LoginButton") as Button;
            TextBox userName = Login1.FindControl("UserName") as TextBox;
            // Clears the user name only while it still holds the placeholder text, so a typed name
            // survives later clicks.
            userName.Attributes.Add("onclick", "if (this.value=='Login') this.value = '';");

            TextBox password = Login1.FindControl("Password") as TextBox;
            password.Attributes.Add("onclick", "javascript:this.value='';");
            // On Enter, the password box posts back as LinkButton1 and returns false to stop the
            // browser's default submit. Checking both event.which and event.keyCode covers
            // differing browsers.
            password.Attributes.Add("onkeydown", "if(event.which || event.keyCode){if ((event.which == 13) || (event.keyCode == 13)) {__doPostBack('" + Login1.FindControl("LinkButton1").UniqueID + "','');return false;}} else {return true}; ");

            this.Page.Title = Resources.Default.AdminLogin + " | " + Resources.Default.Title;
        }
    }
}
