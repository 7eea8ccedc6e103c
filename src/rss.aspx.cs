/*
 * Writes an RSS 0.91 feed of the ten newest active posts. It derives the site's base URL from the
 * request and builds the channel header. It then appends one item per post linking to its article
 * page, and sends header, items and footer as XML.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Security;
using System.Text.RegularExpressions;

namespace simpleBlog
{
    public partial class rss : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Clearing discards any buffered output, so the response starts with the XML
            // declaration.
            Response.Clear();

            // URL pre hosting
            string domain_url = SecurityElement.Escape(Request.Url.GetLeftPart(UriPartial.Path));
            // odstrihne konec
            domain_url = Regex.Replace(domain_url, @"/rss.aspx", "");
            
            // nastavenie kanala
              string header = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
            "<rss version=\"0.91\">\r\n" +
            "<channel>\r\n" +
            "<title>SampleJournal.example</title>\r\n" +
            "<link>"+ domain_url + "</link>\r\n" +
            "<description>Oficiálny blog o operačnom systéme Windows</description>\r\n" +
            "<language>sk</language>";

              string footer = "</channel>\r\n" +
            "</rss>";
            // nastavenie pre kanal koniec

            int num_of_articles = 10;

            // do sring-u vlozi kazdy novoseny clanok
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            connection.Open();
            // Newest first by id; only rows with active = 1 appear.
            SqlCommand SelectCommand = new SqlCommand("SELECT TOP "+num_of_articles+" * FROM posts WHERE active =1 ORDER BY id DESC", connection);

            SqlDataReader reader = SelectCommand.ExecuteReader(CommandBehavior.CloseConnection);

            string data = "";
            // vygenerovanie clankov
            while (reader.Read())
            {
                data += "<item>\r\n";
                // Titles are XML-escaped, while post text goes inside CDATA unescaped and keeps
                // its HTML as written.
                data += "<title>" + SecurityElement.Escape(reader["title"].ToString()) + "</title>\r\n";
                // The base URL is the request path with /rss.aspx removed. A request ending
                // /blog/rss.aspx gives a base ending /blog, so item links end
                // /blog/Article.aspx?id= followed by the post id.
                data += "<link>" + domain_url+"/Article.aspx?id="+ reader["id"].ToString() + "</link>\r\n";
                data += "<description><![CDATA["+ reader["text"].ToString() + "]]></description>\r\n";
                data += "</item>\r\n";
            }
            connection.Close();
            // koniec

            // vystup
            Response.ContentType = "application/xml";
            Response.Write(header);
            Response.Write(data);
            Response.Write(footer);
        }
    }
}
