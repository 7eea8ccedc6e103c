/*
 * Sends the img bytes of one tb_img row chosen by the ID query value. They go out unchanged, or,
 * with ThumbNail=1, re-encoded as a JPEG at most 150 pixels wide. The reader is opened with
 * CloseConnection, so closing it in the finally also closes the connection. Any failure inside the
 * try, such as no matching row or a non-binary img value, ends as a 404 status.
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
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
namespace simpleBlog
{
    public class getImage : System.Web.UI.Page
    {

        private void Page_Load(object sender, System.EventArgs e)
        {
            SqlDataReader MyReader = null;
            // ID must be present; a missing value makes ToString throw before the try is reached.
            String IDName = Request.QueryString["ID"].ToString();

            SqlConnection MyConnection = new SqlConnection(ConfigurationManager.ConnectionStrings["blogCS"].ConnectionString);
            MyConnection.Open();
            SqlCommand MyCommand = new SqlCommand("SELECT * FROM tb_img WHERE idimg=@id", MyConnection);
            MyCommand.Parameters.AddWithValue("@id", IDName);
            MyReader = MyCommand.ExecuteReader(CommandBehavior.CloseConnection);

            // The result of Read is not checked; with no row the field access below throws and the
            // catch answers 404.
            MyReader.Read();

            Response.Clear();
            // The content type is image/jpeg for both branches, including stored bytes sent
            // unchanged.
            Response.ContentType = "image/jpeg";
            try
            {

                byte[] img = (byte[])MyReader["img"];

                if (Request.QueryString["ThumbNail"] == "1")
                {

                    System.IO.MemoryStream memBLOB = new System.IO.MemoryStream();
                    Stream BLOBStream;
                    BLOBStream = new System.IO.MemoryStream(img);

                    // stiahni obrazok do Image buffra
                    System.Drawing.Image bitmap = System.Drawing.Image.FromStream(BLOBStream);

                    // ziskaj originalne rozmery
                    int iWidth = bitmap.Width;
                    int iHeight = bitmap.Height;

                    // zmensi ked je sirka obr. > 150
                    if (iWidth > 150)
                    {
                        // Height is scaled before width changes, multiplying before dividing to
                        // keep precision, so 600x400 becomes 150x100. Images 150 pixels wide or
                        // narrower keep their size.
                        iHeight = (150 * iHeight) / iWidth;
                        iWidth = 150;
                    }

                    // vytvor miniaturu
                    System.Drawing.Image myThumb = bitmap.GetThumbnailImage(iWidth, iHeight, null, System.IntPtr.Zero);

                    myThumb.Save(memBLOB, ImageFormat.Jpeg);
                    myThumb.Dispose();
                    bitmap.Dispose();

                    byte[] bt = new byte[memBLOB.Length];
                    // Save leaves the stream at its end, so the position is reset before copying
                    // it into bt.
                    memBLOB.Position = 0;
                    memBLOB.Read(bt, 0, Convert.ToInt32(memBLOB.Length));
                    Response.BinaryWrite(bt);
                }
                else
                {

                    Response.BinaryWrite(img);

                }
            }
            catch (Exception e1)
            {
                Response.StatusCode = 404;
            }
            finally
            {
                MyReader.Close();
            }
        }



        #region Web Form Designer generated code
        /// <summary>
        /// Page_Load is attached to the Load event in InitializeComponent before base.OnInit runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
