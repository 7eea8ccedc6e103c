/*
 * Writes a JavaScript statement declaring tinyMCEImageList, with one [filename, image URL] pair
 * per tb_img row, newest id first, each URL pointing to getImage.aspx. Response.Clear discards the
 * page markup so only the script is sent; with no rows the output is 'var tinyMCEImageList = new
 * Array();'.
 */
using System;
using System.Data;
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
    public class listImages : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {


            Response.Clear();
            Response.Write("var tinyMCEImageList = new Array(");

            SqlConnection MyConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            MyConnection.Open();

            SqlCommand MyCommand = new SqlCommand("SELECT * FROM tb_img ORDER BY idimg DESC", MyConnection);
            SqlDataReader reader = MyCommand.ExecuteReader(CommandBehavior.CloseConnection);
            String ss = "";
            while (reader.Read())
            {

                ss += "[\"" + HttpUtility.JavaScriptStringEncode(reader["filename"].ToString()) + "\", \"/getImage.aspx?ID=" + reader["idimg"].ToString() + "\"],";

            }
            char[] charsToTrim = { ',' };
            // Removes the comma after the last pair so the array literal ends cleanly.
            ss = ss.TrimEnd(charsToTrim);
            Response.Write(ss);
            MyConnection.Close();
            Response.Write(");");


        }
    }
}
