/*
 * Crops a region out of the image whose path is held in Session["orginFile"], turns it into a
 * fixed-size JPEG thumbnail, and returns the result to the window that opened this page. The
 * button handler reads four corner coordinates from the posted form and copies that rectangle
 * pixel by pixel into a temporary bitmap under temp/. MakeSLT then scales the temporary file and
 * writes it into a per-month uploads folder. A client script passes the new thumbnail path and the
 * original path to the opener's ResetImg and closes the popup.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;

namespace Zennemex.Admin
{
    public class Upload2 : AdmBase
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm cropForm;
        protected Label imgsmall;
        protected Label imgbig;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Coordinates arrive as decimal text and are rounded by Convert.ToInt32, which rounds
            // halves to even: 10.5 becomes 10 and 11.5 becomes 12. float.Parse throws if any of
            // the four fields is missing or not numeric, and this happens before the session check
            // below.
            int X1 = Convert.ToInt32((float.Parse(Request.Form["x1"])));
            int X2 = Convert.ToInt32((float.Parse(Request.Form["x2"])));
            int Y1 = Convert.ToInt32((float.Parse(Request.Form["y1"])));
            int Y2 = Convert.ToInt32((float.Parse(Request.Form["y2"])));
            // Without an original image in the session there is nothing to crop, so the click does
            // nothing.
            if (Session["orginFile"] == null) return;
            // Thumbnails are grouped by year and month, for example uploads/2024-05/, and the
            // folder is created the first time that month is used.
            string uploaddir = AppHelper.GetAppPath()  + "uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
            if (!Directory.Exists(Server.MapPath(uploaddir)))
            {
                Directory.CreateDirectory(Server.MapPath(uploaddir));
            }
            // The same timestamp names both the temporary file (T prefix) and the final thumbnail
            // (S prefix). The "hh" format gives a 12-hour clock hour.
            string sn = DateTime.Now.ToString("yyyyMMddhhmmss");
            string timgfile = AppHelper.GetAppPath()  + "temp/" + "T" + sn + ".jpg";
            string simgfile = uploaddir + "S" + sn + ".jpg";
            //待截图
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(Server.MapPath(Session["orginFile"].ToString()));
            // The crop size is the difference of the corners. For example, x1=10, x2=110, y1=20,
            // y2=170 gives a 100×150 bitmap.
            System.Drawing.Bitmap bmap = new System.Drawing.Bitmap(X2 - X1, Y2 - Y1);

            for (int i = 0; i < X2 - X1; i++)
            {
                for (int j = 0; j < Y2 - Y1; j++)
                {
                    // Destination pixel (i, j) takes source pixel (X1+i, Y1+j), so the rectangle
                    // is copied starting at its top-left corner.
                    bmap.SetPixel(i, j, image.GetPixel(X1 + i, Y1 + j));
                }
            }
            // The crop is written in BMP format even though the name ends in .jpg. MakeSLT reopens
            // it with Image.FromFile, which detects the format from the file's content.
            bmap.Save(Server.MapPath(timgfile), System.Drawing.Imaging.ImageFormat.Bmp);
            image.Dispose();
            bmap.Dispose();
            MakeSLT(Server.MapPath(timgfile), Server.MapPath(simgfile));
            // simgfile is the app-relative path that the opener page receives, not the mapped disk
            // path.
            this.Page.RegisterClientScriptBlock("ok", "<script>window.opener.ResetImg('" + simgfile + "','" + Session["orginFile"].ToString() + "');  window.close();</script>");

        }
        //生成缩略图
        private void MakeSLT(string oldImagePath, string newImagePath)
        {
            //最终生成的缩略图宽度
            int THUMBNAIL_WIDTH = 200;
            //最终生成的缩略图高度
            int THUMBNAIL_HEIGHT = 250;
            // Thumbnails are always 200×250 regardless of the crop's aspect ratio. A 100×100 crop
            // is therefore stretched to 200×250. They are encoded at the highest JPEG quality.
            int JPEG_QUALITY = 100;
            //原始图片
            System.Drawing.Image oldimage = System.Drawing.Image.FromFile(oldImagePath);
            //生成缩略图
            System.Drawing.Image image = oldimage.GetThumbnailImage(THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT, new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback), (IntPtr)0);
            //新建一个bmp图片
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(image);

            System.Drawing.Imaging.ImageCodecInfo[] info = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();
            System.Drawing.Imaging.ImageCodecInfo ici = null;

            // If several encoders report image/jpeg, the last one found is used.
            foreach (System.Drawing.Imaging.ImageCodecInfo i in info)
            {//获取Jpg的ImageCodecInfo
                if (i.MimeType == "image/jpeg")
                    ici = i;
            }
            System.Drawing.Imaging.EncoderParameters ep = new System.Drawing.Imaging.EncoderParameters();
            ep.Param[0] = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)JPEG_QUALITY);
            bitmap.Save(newImagePath, ici, ep);
            bitmap.Dispose();
            image.Dispose();
            oldimage.Dispose();
        }
        /// <summary>
        /// Passed to GetThumbnailImage only because that call requires an abort delegate.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return true;
        }
}
}
