/*
 * Runs the second upload step. It reads a crop rectangle posted as x1, y1, x2, y2 and copies that
 * region of the image saved in the first step into a new bitmap, pixel by pixel. The result is
 * written to a temp file, which ImgHelper.MakeHighPicture turns into a thumbnail at flashwidth by
 * flashheight. The thumbnail path goes into session, and the third page is loaded.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing.Imaging;

namespace Portal
{
    public partial class UploadImgWithThum2: System.Web.UI.Page
    {

        /// <summary>
        /// These are the thumbnail dimensions handed to MakeHighPicture.
        /// </summary>
        public int flashwidth = 290;
        public int flashheight = 230;
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
        //拿到被截后 图片
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Coordinates arrive as decimal text and are rounded to whole pixels, e.g. "10.6"
            // becomes 11.
            int x = System.Convert.ToInt32(float.Parse(Request.Form["x1"]));
			int x2 = System.Convert.ToInt32(float.Parse(Request.Form["x2"]));
			int y =System.Convert.ToInt32(float.Parse(Request.Form["y1"]));
			int y2 = System.Convert.ToInt32(float.Parse(Request.Form["y2"]));
            // A zero or negative width or height means no area was selected, so nothing is
            // cropped.
            if (x2 - x <= 0 || y2 - y <= 0)
            {
                Helper.Result(this, "请选择裁剪区域");
                return;
            }
            if (Session["orginFile"] == null)
            {

            }
            else
            {
                string appPath = AppHelper.GetFileSavePath();
                // The same timestamp names both the temp file (prefix T) and the thumbnail (prefix
                // S).
                string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                string finalFilePath = AppHelper.GetAppPath() + "temp/T" + timestamp + ".jpg";
                string thumbnailPath =  appPath + "S" + timestamp + ".jpg";
                Bitmap original = new Bitmap(Server.MapPath(Session["orginFile"].ToString()));
                Bitmap cropped = new Bitmap(x2 - x, y2 - y);


                // Crop pixel (i, k) comes from the original at (x+i, y+k); a rectangle reaching
                // past the original's edges makes GetPixel throw.
                for (int i = 0; i < x2 - x; i++)
                {
                    for (int k = 0; k < y2 - y; k++)
                    {
                        cropped.SetPixel(i, k, original.GetPixel(x + i, y + k));
                    }
                }
                // Written in BMP format to the .jpg-named temp path, which the thumbnail step
                // reads next.
                cropped.Save(Server.MapPath(finalFilePath), ImageFormat.Bmp);
                // Both bitmaps are released before the temp file is read again.
                original.Dispose();
                cropped.Dispose();

                ImgHelper.MakeHighPicture(Server.MapPath( finalFilePath),Server.MapPath( thumbnailPath),flashwidth,flashheight,100);
 
    
                Session["thumpath"] = thumbnailPath;
                Response.Redirect("UploadImgWithThum3.aspx");
            }


        }
    }
}
