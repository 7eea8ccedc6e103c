/*
 * Writes a JavaScript array of post titles and article paths for the editor's link list instead of
 * HTML. The output looks like var tinyMCELinkList = new Array(["Title", "/Article.aspx?id=5"]);.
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
    public partial class listLinks : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Clearing first keeps any buffered output out of the script.
            Response.Clear();
            Response.Write("var tinyMCELinkList = new Array(");

            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            connection.Open();

            SqlCommand SelectCommand = new SqlCommand("SELECT * FROM posts ORDER BY title ASC", connection);
            SqlDataReader reader = SelectCommand.ExecuteReader(CommandBehavior.CloseConnection);
            string list = "";
            while (reader.Read())
            {
                // Titles are JavaScript-string encoded, so a quote in a title cannot end the
                // string literal.
                list += "[\"" + HttpUtility.JavaScriptStringEncode(reader["title"].ToString()) + "\", \"/Article.aspx?id=" + reader["id"].ToString() + "\"],";
            }
            char[] t = { ',' }; // oddelovac ','

            // Drops the comma after the last entry; with no posts, the output is new Array();.
            list = list.TrimEnd(t); // orez poslednu ',' 
            Response.Write(list);

            connection.Close();

            Response.Write(");");
        }
    }
}
