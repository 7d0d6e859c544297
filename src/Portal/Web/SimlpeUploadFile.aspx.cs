/*
 * Handles an attachment upload from a popup window. It checks the extension against the allow_ext
 * list and saves the file in the monthly upload folder under a millisecond timestamp name. It then
 * writes a link to the file into the opener's copy_ and hfatta_ elements for the question id given
 * in cid, and closes the popup.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI.WebControls;

namespace Portal
{
    /// <summary>
    /// 表单附件上传：保存文件，把文件链接填回表单的附件问题
    /// </summary>
    public class SimlpeUploadFile : System.Web.UI.Page
    {
        protected FileUpload f;
        protected Button Button1;

        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!f.HasFile)
            {
                return;
            }
            string ext = Path.GetExtension(f.PostedFile.FileName);
            string allow_ext = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();
            if (!Helper.IsAllowedExt(allow_ext, ext))
            {
                Helper.Result(this, "无法上传该类型文件");
                return;
            }

            string savepath = AppHelper.GetFileSavePath();
            Directory.CreateDirectory(Server.MapPath(savepath));
            string path = savepath + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ext;
            f.PostedFile.SaveAs(Server.MapPath(path));

            // The original file name is HTML-encoded for the link text, and the whole link is
            // JavaScript-encoded again below because it is placed inside a string literal.
            string link = "<a href='" + path + "'>" + HttpUtility.HtmlEncode(Path.GetFileName(f.PostedFile.FileName)) + "</a>";
            string cid = HttpUtility.JavaScriptStringEncode(Request.QueryString["cid"]);
            ClientScript.RegisterStartupScript(GetType(), "ok", "var d = window.opener.document, c = d.getElementById('copy_" + cid + "');"
                + "d.getElementById('hfatta_" + cid + "').value = c.innerHTML = '" + HttpUtility.JavaScriptStringEncode(link) + "';"
                + "c.style.display = ''; window.close();", true);
        }
    }
}
