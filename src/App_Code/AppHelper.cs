/*
 * Works out the site's virtual root and a per-month upload folder under it, and saves a posted
 * image there. SavePicture writes the upload under an o-prefixed name, lets ImgHelper.MakeSmallImg
 * write the shrunk copy under the plain name, then deletes the o-prefixed file and returns the
 * copy's virtual path.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

/// <summary>
/// 站点路径与上传图片
/// </summary>
public class AppHelper
{
    /// <summary>
    /// 应用程序虚拟根目录，以 / 结尾
    /// </summary>
    public static string GetAppPath()
    {
        string path = HttpRuntime.AppDomainAppVirtualPath ?? "/";
        return path.EndsWith("/") ? path : path + "/";
    }

    /// <summary>
    /// 图片上传目录 uploads/yyyy-MM/
    /// </summary>
    public static string GetFileSavePath()
    {
        return GetAppPath() + "uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";
    }

    /// <summary>
    /// 保存上传的图片，按比例缩小到 maxWidth x maxHeight 以内，返回虚拟路径
    /// </summary>
    public static string SavePicture(FileUpload f, int maxWidth, int maxHeight)
    {
        string savepath = GetFileSavePath();
        Directory.CreateDirectory(HttpContext.Current.Server.MapPath(savepath));
        string name = DateTime.Now.ToString("yyyyMMddHHmmssfff");
        string ext = Path.GetExtension(f.PostedFile.FileName).ToLower();
        // Any extension other than .png gives a .jpg name, so a .gif or .jpeg upload is stored as
        // .jpg.
        string origin = savepath + "o" + name + (ext == ".png" ? ".png" : ".jpg");
        string picture = savepath + name + (ext == ".png" ? ".png" : ".jpg");
        f.SaveAs(HttpContext.Current.Server.MapPath(origin));
        ImgHelper.MakeSmallImg(origin, picture, maxWidth, maxHeight);
        File.Delete(HttpContext.Current.Server.MapPath(origin));
        return picture;
    }
}
