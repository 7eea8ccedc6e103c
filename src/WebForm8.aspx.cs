/*
 * Emails a contact message from the visitor's address to the address in the email app setting. The
 * form is guarded by validators and an addition captcha kept in session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Configuration;
using System.Web.Security;

namespace simpleBlog
{
    public partial class WebForm8 : System.Web.UI.Page
    {


        int cap1;
        int cap2;

        protected void Page_Load(object sender, EventArgs e)
        {
            captcha.Attributes.Add("onclick", "this.value = '';");


            // The sum is generated only on the first load, so a postback is checked against the
            // numbers shown. cap1 runs from 0 to 5 and cap2 from 0 to 7.
            if (!IsPostBack)
            {
                Random r = new Random();
                cap1 = r.Next(6);
                cap2 = r.Next(8);
                Session["sum"] = (cap1 + cap2);
                captcha1.Text = cap1.ToString();
                captcha2.Text = cap2.ToString();
            }
        }

        protected void InsertButton_Click(object sender, ImageClickEventArgs e)
        {
            if (!Page.IsValid)
                return;
            if (Session["sum"] == null || captcha.Text != Session["sum"].ToString())
            {
                Label1.Text = Resources.Default.BadSpam;
            }
            else
            {
                MailMessage mail = new MailMessage();
                try
                {
                    // MailAddress throws FormatException on a malformed address, and that error is
                    // reported instead of sending.
                    mail.From = new MailAddress(emailTextBox.Text);
                }
                catch (FormatException)
                {
                    Label1.Text = Resources.Default.BadFormat;
                    return;
                }

                mail.To.Add(new MailAddress(ConfigurationSettings.AppSettings["email"]));

                // Napln predmet
                mail.Subject = subjectTextBox.Text;

                // Napln text spravy
                mail.Body = textTextBox.Text;

                // The parameterless SmtpClient takes its host and delivery settings from the
                // application configuration.
                SmtpClient client = new SmtpClient();
                client.Send(mail);
                client.Dispose();
                mail.Dispose();

                Label1.Text = "E-mail úspešne odoslaný. Ďakujeme.";

                // The fields are cleared after sending, but Session sum is not renewed until the
                // next non-postback load.
                subjectTextBox.Text = "";
                emailTextBox.Text = "";
                textTextBox.Text = "";
                captcha.Text = "";
            }
        }
    }
}
