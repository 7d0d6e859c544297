/*
 * Upload popup that stores documents or images in the database against the tree node and module
 * given by the treeid and mid query values. types=image switches to image mode with a fixed
 * extension list; otherwise the allowed extensions come from allow_ext.xml and are kept in
 * lbl_allow. Button1 saves the posted files and closes the popup with a parent reload. The
 * checkbox switches to a second panel where btn_Flip saves a PDF and runs an external converter
 * that writes HTML under ~/uploads. It then stores the PDF with the page URL and strips a mobile
 * redirect from that HTML. Each upload handler checks MayWriteTree again before writing.
 */
using Portal.BLL;
using System;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.Code;
using System.Diagnostics;

namespace Portal.Portal
{
    public class Pagedoc : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Panel pnl_doc;
         protected Label lbl_allow;
         protected Panel pnl_img;
        protected CheckBox CheckBox1;
        protected Panel pnl1;
        protected FileUpload f1;
        protected FileUpload f2;
        protected FileUpload f3;
        protected FileUpload f4;
        protected FileUpload f5;
            protected Button Button1;
        protected Panel pnl2;
         protected FileUpload file_pdf;
        protected Button btn_Flip;
        protected Button Button2;
        /// <summary>
        /// Set from the query string on every request, including postbacks, because Button1_Click
        /// reads it to choose between UploadImage and UploadDoc.
        /// </summary>
        public bool isimg = false;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["types"]== "image")
            {
                // 上传文档类型为图片
                // 只允许上传图片文件
                // 屏蔽文件类型
                isimg = true;
            }
            if (!Page.IsPostBack)
            { 
                // 读取可以上传的扩展名列表
                if (isimg) {
                    pnl_img.Visible = true;
                }
                else
                {
                    // Read only on the first request; on postbacks UploadDoc checks against the
                    // label text restored from view state.
                    string extlist = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();
                    lbl_allow.Text = extlist;
                    pnl_doc.Visible = true;
                }
                // 检查权限
                // 是否允许编辑WEB树内容
                PageSecurity pagesec = PortalHelper.GetPageSecurity();
                // Without MayWriteTree the page shows a message and disables Button1; each handler
                // repeats the check before writing.
                if (!pagesec.MayWriteTree)
                {
                    Helper.Result(this, "无权上传");
                    Button1.Enabled = false;
                }
                // The multi-file panel is shown first; CheckBox1 switches to the PDF panel.
                pnl1.Visible = true;
                pnl2.Visible = false;
            }

        }


        


        protected void Button1_Click(object sender, EventArgs e)
        {
            if (!PortalHelper.GetPageSecurity().MayWriteTree)
            {
                Helper.Result(this, "无权上传");
                return;
            }
            // Walks every file posted with the form, not just f1 to f5. Empty file inputs have an
            // empty FileName and are skipped.
            HttpFileCollection hfc = HttpContext.Current.Request.Files;
            for (int i = 0; i < hfc.Count; i++)
            {
                HttpPostedFile hpf = hfc[i];
                if (hpf.FileName!="")
                {
                    // A name containing & stops the loop at once. Files earlier in the loop are
                    // already saved, and the popup is not closed.
                    if (hpf.FileName.Contains("&"))
                    {
                        Helper.Result(this, "文件名不能够包括&符号，文件或部分文件上传失败");
                        return;
                    }
                    // A file rejected for its extension only shows a message and the loop goes on,
                    // so the close script below is still registered.
                    if (isimg)
                    {
                        UploadImage(hpf);
                    }
                    else
                    {
                        UploadDoc(hpf, "");
                    }
                   
                }

            }
            // 刷新列表并关闭弹出层
            Page.RegisterClientScriptBlock("close", "<script> parent.location.reload(); var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index); </script>");

        }

        /// <summary>
        /// 保存上传的文档到数据库
        /// </summary>
        /// <param name="f">上传的文件</param>
        /// <param name="murl">转换后的页面地址</param>
        public void UploadDoc(HttpPostedFile f, string murl)
        {
            // The file is read whole into a buffer of ContentLength bytes and stored in one insert
            // with isdelete=0.
            int length = f.ContentLength;
            string contenttype = f.ContentType;
            string filename = System.IO.Path.GetFileName(f.FileName);
            string ext = System.IO.Path.GetExtension(f.FileName);
            if (!Helper.IsAllowedExt(lbl_allow.Text, ext))
            {
                Helper.Result(this, "禁止上传" + ext + "类型的文件");
                return;
            }
            // Strips the dot, so ".pdf" is stored as "pdf".
            ext = ext.Replace(".", "");
            string username = UserHelper.GetUserName;
            byte[] docs = new byte[length];
            // Size is kept in kilobytes as a float; e.g. 1536 bytes give 1.5.
            float size = length / 1024f;
            f.InputStream.Read(docs, 0, length);

            SqlConnection conn = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandText = " insert into portal_pagedoc(username,docs,filename,ext,length,contentType,size,isdelete,treeid,mid,uid,murl) values (@username,@docs,@filename,@ext,@length,@contenttype,@size,0,@treeid,@mid,@uid,@murl)";
            cmd.Parameters.Add("@username", SqlDbType.NVarChar, 200).Value = username;
            cmd.Parameters.Add("@docs", SqlDbType.Image).Value = docs;
            cmd.Parameters.Add("@filename", SqlDbType.NVarChar, 200).Value = filename;
            cmd.Parameters.Add("@ext", SqlDbType.NVarChar, 200).Value = ext;
            cmd.Parameters.Add("@length", SqlDbType.Int).Value = length;
            cmd.Parameters.Add("@contentType", SqlDbType.NVarChar, 200).Value = contenttype;
            // murl is empty for plain uploads and holds the converted HTML URL when called from
            // btn_Flip_Click.
            cmd.Parameters.Add("@murl", SqlDbType.NVarChar, 500).Value = murl;
            cmd.Parameters.Add("@size", SqlDbType.Float).Value = size;
            cmd.Parameters.AddWithValue("@uid", UserHelper.GetUserId);
            // treeid and mid are passed as the raw query strings, so AddWithValue types them as
            // strings.
            cmd.Parameters.AddWithValue("@treeid", Request.QueryString["treeid"]);
            cmd.Parameters.AddWithValue("@mid", Request.QueryString["mid"]);
            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();
        }

        /// <summary>
        /// 保存上传的图片及缩略图到数据库
        /// </summary>
        /// <param name="f">上传的文件</param>
        public void UploadImage(HttpPostedFile f)
        {
            int length = f.ContentLength;
            string contenttype = f.ContentType;
            string filename = System.IO.Path.GetFileName(f.FileName);
            string ext = System.IO.Path.GetExtension(f.FileName);
            // Image mode ignores allow_ext.xml and accepts only the extensions in this fixed list.
            if (!Helper.IsAllowedExt(".jpg.jpeg.gif.bmp.png", ext))
            {
                Helper.Result(this, "禁止上传" + ext + "类型的文件");
                return;
            }
            ext = ext.Replace(".", "");
            string username = UserHelper.GetUserName;
            byte[] imagedata = new byte[length];
            float size = length / 1024f;
            f.InputStream.Read(imagedata, 0, length);

            SqlConnection conn = new SqlConnection(Helper.GetCon());
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandText = " insert into portal_pageimage(username,uid,imagedata,imagethumdata,filename,ext,length,contentType,size,isdelete,treeid,mid) values (@username,@uid,@imagedata,@imagethumdata,@filename,@ext,@length,@contenttype,@size,0,@treeid,@mid)";
            cmd.Parameters.Add("@username", SqlDbType.NVarChar, 200).Value = username;
            // PhotoHelper.ResizeImageFile makes the thumbnail from the same bytes, and it is
            // stored next to the full image in one row.
            cmd.Parameters.Add("@imagethumdata", SqlDbType.Image).Value = PhotoHelper.ResizeImageFile(imagedata, 150);
            cmd.Parameters.Add("@imagedata", SqlDbType.Image).Value = imagedata;
            cmd.Parameters.Add("@filename", SqlDbType.NVarChar, 200).Value = filename;
            cmd.Parameters.Add("@ext", SqlDbType.NVarChar, 200).Value = ext;
            cmd.Parameters.Add("@length", SqlDbType.Int).Value = length;
            cmd.Parameters.Add("@contentType", SqlDbType.NVarChar, 200).Value = contenttype;
            cmd.Parameters.Add("@size", SqlDbType.Float).Value = size;
            cmd.Parameters.AddWithValue("@uid", UserHelper.GetUserId);
            cmd.Parameters.AddWithValue("@treeid", Request.QueryString["treeid"]);
            cmd.Parameters.AddWithValue("@mid", Request.QueryString["mid"]);
            conn.Open();
            cmd.ExecuteNonQuery();
            conn.Close();
        }


        protected void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Checked shows the PDF panel and hides the multi-file panel; unchecked reverses it,
            // so exactly one is visible.
            if (CheckBox1.Checked)
            {
                pnl1.Visible = false;
                pnl2.Visible = true;
            }
            else
            {
                pnl1.Visible = true;
                pnl2.Visible = false;
            }
        }
        protected void btn_Flip_Click(object sender, EventArgs e)
        {

            if (!PortalHelper.GetPageSecurity().MayWriteTree)
            {
                Helper.Result(this, "无权上传");
                return;
            }
            // Does nothing when no PDF was chosen.
            if (file_pdf.PostedFile.FileName == "") return;
            string path = Server.MapPath("~/temp");
            // The timestamp, to the second, names the temporary PDF, the output folder and the
            // HTML file. E.g. a name N gives ~/temp/N.pdf, the folder ~/uploads/<yyyy-MM>/N/ and
            // the URL ../uploads/<yyyy-MM>/N/N.html.
            string name = DateTime.Now.ToString("yyyyMMddHHmmss");

            string pdffilename = path + "/" + name + ".pdf";
            // 原始PDF文件路径
            file_pdf.PostedFile.SaveAs(pdffilename);


            // html输出路径 
            string path_publish = Server.MapPath("~/uploads");
            string date=DateTime.Today.ToString("yyyy-MM");
            string name_publish = path_publish + "/"+ date + "/" + name + "/";
            string url = @"../uploads/" + date + "/" + name + "/";
            //转换后路径与URL
            if (!System.IO.Directory.Exists(name_publish))
            {
                System.IO.Directory.CreateDirectory(name_publish);
            }
            string realurl = url + name + ".html";

            // The converter path comes from the ptcmd web.config value; -f gets the PDF, -o the
            // output folder and -n the base name, each quoted. runprogram blocks until the
            // converter exits, so the HTML exists before RemoveJs reads it.
            string exe = Helper.GetWebconfig("ptcmd");
            string args = "-f\"" + pdffilename + "\" -o\"" + name_publish + "\" -n\"" + name + "\"  ";


            // 运行PDF转换程序
            runprogram(exe, args);
    


            //上传文件
            UploadDoc(file_pdf.PostedFile, realurl);
            //删除临时PDF文件
            try
            {
                 // A failure to delete the temporary PDF is ignored, so the popup still closes.
                 System.IO.File.Delete(pdffilename);
            }
            catch
            {
            }
         
           
            //删除转换后不正常的客户端代码
            RemoveJs(realurl);
            // Closes the popup through the parent window's ClosePopWithRefresh function.
            Page.RegisterClientScriptBlock("close", "<script>parent.ClosePopWithRefresh(true);</script>");
            
            
        }

        /// <summary>  
        /// 移除页面中跳转到移动版的脚本  
        /// </summary>  
        public void RemoveJs(string filename)
        {
            // Only this exact script text is removed. If the converter's output differs, the file
            // is rewritten unchanged.
            string script = "if(BR.Platform.name == 'ios'||BR.Platform.name == 'android') window.location = \"mobile/index.html\"";
            // The relative URL ../uploads/... is mapped from this page's folder to the physical
            // file the converter wrote.
            string text = System.IO.File.ReadAllText(Server.MapPath(filename));

            text = text.Replace(script, "");
            System.IO.File.WriteAllText(Server.MapPath(filename), text);
        }

        /// <summary>
        /// 启动外部程序
        /// </summary>
        /// <param name="exename">执行程序</param>
        /// <param name="arg">执行程序的参数</param>
        public void runprogram(string exename, string arg)
        {
            Process p = new Process();
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.FileName = exename;
            p.StartInfo.Arguments = arg;
            // Starts the program directly, without the shell and without a window. WaitForExit
            // keeps the request waiting until the program ends, with no timeout.
            p.StartInfo.UseShellExecute = false;
            p.Start();
            p.WaitForExit();
            p.Close();
        }
      
    }
}
