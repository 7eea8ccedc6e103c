/*
 * Reorders text pages by swapping weights with a neighbour. When the query string carries dir, the
 * handler finds the nearest page above or below the given weight. It writes the current weight
 * onto that neighbour and the neighbour's weight onto the requested id, then rebinds the grid so
 * the new order shows. Without dir, the page only sets its title.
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

namespace simpleBlog.Admin
{
    public partial class WebForm9 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Page.Title = Resources.Default.TextPages + " | " + Resources.Default.Title;

            // Whenever dir is present, weight and id must also be in the query string, and both
            // must parse as integers.
            if (Request.QueryString["dir"] != null)
            {
                SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
                connection.Open();
                SqlCommand SelectCommand;    
                // Any dir value other than "down" moves the page toward smaller weights.
                if(Request.QueryString["dir"].ToString()=="down"){ // klesajuco SELECT
                    SelectCommand = new SqlCommand("SELECT TOP 1 id,weight FROM pages WHERE weight>@weight ORDER BY weight ASC", connection);
                }
                else{ // stupajuco
                   SelectCommand = new SqlCommand("SELECT TOP 1 id,weight FROM pages WHERE weight<@weight ORDER BY weight DESC", connection);
                }
                SqlParameter param1 = new SqlParameter();
                param1.ParameterName = "@weight";
                param1.Value = Convert.ToInt32(Request.QueryString["weight"].ToString());
                SelectCommand.Parameters.Add(param1);

                SqlDataReader reader = SelectCommand.ExecuteReader(CommandBehavior.CloseConnection);
                // These "0" defaults mark that no neighbour was found, since the TOP 1 query
                // yields at most one row.
                string last_weight="0";
                string last_id="0";
                while (reader.Read())
                {
                    last_id = reader["id"].ToString();
                    last_weight = reader["weight"].ToString();
                }
                // Closing here also releases the reader's connection, so the same connection
                // object can be reopened for the two updates.
                connection.Close();

                // update poradia susednej stranky
                if (last_id!="0" && last_weight!="0")
                {
                    // A page already at either end has no neighbour, so nothing is written. A
                    // neighbour whose weight is 0 is skipped the same way.
                    connection.Open();

                    // Example: page 3 has weight 10 and page 5 has weight 20, and the request is
                    // id=3&weight=10&dir=down. This command sets page 5 to 10, and the next one
                    // sets page 3 to 20. Both updates use the weight from the URL, not a fresh
                    // read.
                    SqlCommand command = new SqlCommand("UPDATE pages SET weight = @weight1 WHERE id=@id1", connection);

                    SqlParameter param2 = new SqlParameter();
                    param2.ParameterName = "@weight1";
                    param2.Value = Convert.ToInt32(Request.QueryString["weight"].ToString());
                    SqlParameter param11 = new SqlParameter();

                    param11.ParameterName = "@id1";
                    param11.Value = Convert.ToInt32(last_id);
                    command.Parameters.Add(param2);
                    command.Parameters.Add(param11);
                    command.ExecuteNonQuery();

                    // update toho neo (ktory sme narocili v URL)
                    SqlCommand command2 = new SqlCommand("UPDATE pages SET weight = @weight2 WHERE id=@id2", connection);

                    SqlParameter param22 = new SqlParameter();
                    param22.ParameterName = "@weight2";
                    param22.Value = Convert.ToInt32(last_weight);
                    SqlParameter param33 = new SqlParameter();

                    param33.ParameterName = "@id2";
                    param33.Value = Convert.ToInt32(Request.QueryString["id"].ToString());
                    command2.Parameters.Add(param22);
                    command2.Parameters.Add(param33);
                    command2.ExecuteNonQuery();
                    
                    connection.Close();
                }

                // Rebinding after the updates makes the grid read the new weights within this same
                // request.
                GridView1.DataBind();   // vygeneruj novy zoznam zoradenych poloziek v Gridview-e
            }

        }       
    }
}
