/*
 * Add/edit form for a site page. With an id in the query string, the FormView edits that row.
 * Otherwise it inserts, and the weight field is prefilled one above the current maximum. Changing
 * the title regenerates the alias field through generateAlias, and saving sends the user back to
 * the pages list.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
namespace simpleBlog.Admin
{
    public class WebForm10 : System.Web.UI.Page
    {
        protected Label Label1;
        protected SqlDataSource SqlDataSource1;
        protected FormView FormView1;

        /// <summary>
        /// Characters kept in an alias are lowercase ASCII letters, digits and '-'; anything else
        /// is dropped after the diacritic mapping.
        /// </summary>
        private char[] abeceda = { 'a', '-', 'a', 'b', 'c', 'd', 'e', 'f', 'g', 'h', 'i', 'j', 'k', 'l', 'm', 'n', 'o', 'p', 'q', 'r', 's', 't', 'u', 'v', 'w', 'x', 'y', 'z', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        private char[] patterns = { ' ', 'ľ', 'š', 'č', 'ť', 'ž', 'ý', 'á', 'í', 'é', 'ó', 'ú', 'ĺ', 'ŕ', 'ř', 'ô', 'ě', 'ä', 'ň', 'ď' };
        /// <summary>
        /// Parallel to patterns: the character at each index replaces the one at the same index
        /// there, so both arrays must keep equal length and order.
        /// </summary>
        private char[] replacements = { '-', 'l', 's', 'c', 't', 'z', 'y', 'a', 'i', 'e', 'o', 'u', 'l', 'r', 'r', 'o', 'e', 'a', 'n', 'd' };

        protected void Page_Load(object sender, EventArgs e)
        {

            Title = Resources.Default.AddPage + " | " + Resources.Default.Title;
            // Edit mode is chosen whenever id is present; a non-numeric id, empty included, makes
            // Convert.ToInt32 throw, so only an integer reaches the query text.
            if (Request.QueryString["id"] != null)
            {
                if (!IsPostBack) FormView1.DefaultMode = FormViewMode.Edit;
                this.Page.Title = Label1.Text = Resources.Default.EditPage;
                SqlDataSource1.SelectCommand = "SELECT * FROM [pages] WHERE id=" + Convert.ToInt32(Request.QueryString["id"]);
            }
            else if (!IsPostBack)
            {
                SqlConnection MyConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
                MyConnection.Open();
                SqlCommand MyCommand = new SqlCommand("SELECT MAX(weight) FROM pages", MyConnection);
                int maxWeight = 0;
                try
                {
                    // On an empty table MAX returns NULL and ExecuteScalar gives DBNull, whose
                    // text is empty, so Convert.ToInt32 throws. The catch leaves maxWeight at 0
                    // and the finally makes it 1. With a maximum of 7 the field gets 8.
                    maxWeight = Convert.ToInt32(MyCommand.ExecuteScalar().ToString());

                }
                catch (Exception e1)
                {

                }
                finally
                {
                    maxWeight = maxWeight + 1;
                }
                MyConnection.Close();
                // weightTextBox must exist in the FormView's insert template, or WTB is null and
                // the next line throws.
                TextBox WTB = FormView1.FindControl("weightTextBox") as TextBox;
                WTB.Text = maxWeight.ToString();
            
            }

        }
        /// <summary>
        /// funkcia vygeneruje alias
        /// </summary>
        /// <param name="title">nadpis</param>
        /// <returns>alias</returns>
        private string generateAlias(string title)
        {
            string alias = "";
            // Lowercasing comes first because patterns holds only lowercase letters. For example
            // 'Čaj a káva!' becomes 'čaj a káva!', then 'caj-a-kava!', and the filter below drops
            // '!' to give 'caj-a-kava'.
            title = title.ToLower();
            for (int i = 0; i < patterns.Length; i++) title = title.Replace(patterns[i], replacements[i]);


            char[] chars = title.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(abeceda, chars[i]) > -1) alias = alias + chars[i];
            }


            return alias;
        }

        protected void redirect(object sender, EventArgs e)
        {

           
                Response.Redirect("~/Admin/Pages.aspx");
            
        }

        protected void titleTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox ATB = FormView1.FindControl("aliasTextBox") as TextBox;
            TextBox TTB = FormView1.FindControl("titleTextBox") as TextBox;
            // Overwrites any alias typed by hand with the one made from the current title.
            ATB.Text = generateAlias(TTB.Text);
        }
    }
}
