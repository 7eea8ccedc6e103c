/*
 * Stores an uploaded image through the sp_img stored procedure, optionally shrinking it to a
 * configured width and re-encoding it as JPEG first. The grid of stored images is rebound after
 * each upload, and its third column is removed for members other than Admin or admin.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Microsoft.ApplicationBlocks.Data;
using System.Configuration;
using System.Web.Security;

namespace simpleBlog.Admin
{
    public partial class WebForm6 : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Membership.GetUser().UserName != "Admin" && Membership.GetUser().UserName != "admin")
                GridView1.Columns.RemoveAt(2);
            Title = Resources.Default.Images+ " | " + Resources.Default.Title;
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (Upload.PostedFile != null)
            {
                HttpPostedFile MyFile = Upload.PostedFile;

                byte[] MyData = new byte[MyFile.ContentLength];
                MyFile.InputStream.Read(MyData, 0, MyFile.ContentLength);

                if (velkost.SelectedValue != "noresize")
                {

                    MemoryStream stream;
                    System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(MyData));

                    int width = image.Width;
                    int height = image.Height;

                    string setting = velkost.SelectedValue;

                    // The selected radio value is used as an appSettings key, and that setting's
                    // value is the maximum width in pixels.
                    int thumb_size = Convert.ToInt32(ConfigurationSettings.AppSettings[setting]);



                    // Height is scaled by the same ratio, multiplying before dividing to keep
                    // integer precision: a 1600 by 1200 image with a limit of 400 becomes 400 by
                    // 300. Narrower images keep their size but are still re-encoded as JPEG.
                    if (width > thumb_size)
                    {
                        height = (thumb_size * height) / width;
                        width = thumb_size;
                    }
                    System.Drawing.Image thumb = image.GetThumbnailImage(width, height, null, IntPtr.Zero);

                    stream = new MemoryStream();
                    thumb.Save(stream, ImageFormat.Jpeg);
                    thumb.Dispose();
                    image.Dispose();
                    byte[] data = new Byte[stream.Length];
                    stream.Position = 0;
                    stream.Read(data, 0, Convert.ToInt32(stream.Length));
                    MyData = data;
                }
                object[] vstup = new object[2];
                string NazovSuboru = "";
                char[] sep = { '/', '\\' };
                // Splitting on both slash kinds keeps only the last path segment when the browser
                // sends a full client path.
                string[] meno = MyFile.FileName.Split(sep);
                NazovSuboru = meno[meno.Length - 1];


                vstup[0] = MyData;
                vstup[1] = NazovSuboru;

                // SqlHelper passes the values to the procedure's parameters in order: image bytes
                // first, then the file name.
                SqlHelper.ExecuteNonQuery(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString, "sp_img", vstup);

                GridView1.DataBind();
            }
        }
    }
}
