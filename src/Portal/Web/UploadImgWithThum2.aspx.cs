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

        public int flashwidth = 290;
        public int flashheight = 230;
        protected void Page_Load(object sender, EventArgs e)
        {
           
        }
        //拿到被截后 图片
        protected void Button1_Click(object sender, EventArgs e)
        {
            int x = System.Convert.ToInt32(float.Parse(Request.Form["x1"]));
			int x2 = System.Convert.ToInt32(float.Parse(Request.Form["x2"]));
			int y =System.Convert.ToInt32(float.Parse(Request.Form["y1"]));
			int y2 = System.Convert.ToInt32(float.Parse(Request.Form["y2"]));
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
                string tempPath = DateTime.Now.ToString("yyyyMMddHHmmss");
                string finalFilePath = AppHelper.GetAppPath() + "temp/T" + tempPath + ".jpg";
                string thumbnailPath1 =  appPath + "S" + tempPath + ".jpg";
                Bitmap bm1 = new Bitmap(Server.MapPath(Session["orginFile"].ToString()));
                Bitmap bm2 = new Bitmap(x2 - x, y2 - y);


                for (int i = 0; i < x2 - x; i++)
                {
                    for (int k = 0; k < y2 - y; k++)
                    {
                        bm2.SetPixel(i, k, bm1.GetPixel(x + i, y + k));
                    }
                }
                bm2.Save(Server.MapPath(finalFilePath), ImageFormat.Bmp);
                bm1.Dispose();
                bm2.Dispose();

                ImgHelper.MakeHighPicture(Server.MapPath( finalFilePath),Server.MapPath( thumbnailPath1),flashwidth,flashheight,100);
 
    
                Session["thumpath"] = thumbnailPath1;
                Response.Redirect("UploadImgWithThum3.aspx");
            }


        }
    }
}
