/*
 * Renders one text page, chosen by alias when the query string has one and by id otherwise. It
 * falls back to the home page when the lookup fails or finds nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace simpleBlog
{
    public partial class WebForm4 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            // Create Instance of Connection and Command Object
            connection.Open();
            SqlCommand SelectCommand;

            if (Request.QueryString["alias"] != null) // alias stranky
            {
                SelectCommand = new SqlCommand("SELECT * FROM pages WHERE (alias = @alias)", connection);
                SqlParameter param1 = new SqlParameter();
                param1.ParameterName = "@alias";
                // The alias takes precedence, so id is ignored when both are given.
                param1.Value = Request.QueryString["alias"];
                SelectCommand.Parameters.Add(param1);
            }
            else // id str
            {
                SelectCommand = new SqlCommand("SELECT * FROM pages WHERE (id = @id)", connection);
                SqlParameter param1 = new SqlParameter();
                param1.ParameterName = "@id";
                // A missing or non-numeric id makes the query fail on execution, and the catch
                // below answers that with a redirect.
                param1.Value = Request.QueryString["id"];
                SelectCommand.Parameters.Add(param1);
            }
            try
            {
                SqlDataReader reader = SelectCommand.ExecuteReader(CommandBehavior.CloseConnection);
                // If several rows match, the last one read sets the labels and title.
                while (reader.Read())
                {
                    this.Page.Title = titleLabel.Text = reader["title"].ToString();
                    Page.Title = Page.Title + " | " + Resources.Default.Title;
                    textLabel.Text = reader["text"].ToString();
                }
            }
            catch (Exception) // zla url -> redirect na default
            {
                Response.Redirect("Default.aspx");
            }
            finally
            {
                connection.Close();
            }

            // When no row matches, the title label stays empty, which also ends in a redirect.
            if(titleLabel.Text=="") Response.Redirect("Default.aspx");
        }
    }
}
