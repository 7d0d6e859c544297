/*
 * Admin page for adding, editing and deleting a document entry. On first load it fills the
 * category list, shows the allowed file extensions and, for an existing item, loads the stored
 * fields after checking who owns the record. On save, the document comes either from an uploaded
 * file, which UpLoadFile stores under a per-month uploads folder, or from a typed address. Size
 * and extension travel in the hidden fields hf_length and hf_ext. Update, delete and cancel end by
 * redirecting to the address kept in ViewState under UrlReferrer; the exception is an update that
 * stops because the upload was refused.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Dotnet.Controls;
using Portal.BLL;
using System.IO;

namespace Portal.Admin
{
	/// <summary>
	///		EditDocs 的摘要说明。
	/// </summary>
	public class EditDocs : AdminWritePage
	{
        /// <summary>
        /// Size of the uploaded file in whole kilobytes. UpLoadFile writes it and UpdateBtn_Click
        /// reads it.
        /// </summary>
        protected HiddenField hf_length;
        /// <summary>
        /// Upper-case extension without the dot, for example "PDF". UpLoadFile writes it.
        /// </summary>
        protected HiddenField hf_ext;
        
        /// <summary>
        /// Application path prefix. UpLoadFile joins it with "uploads/" to build the virtual upload
        /// folder.
        /// </summary>
        String apppath = AppHelper.GetAppPath();
        protected System.Web.UI.WebControls.TextBox docname;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected DropDownList categoryname;
        protected FileUpload f;
        protected Label lbl_allowext;
        protected CheckBox cb_name;
        protected TextBox txt_url;
        protected TextBox docorder;
        protected Dotnet.Controls.HtmlEdit intro;
        protected Button updateButton;
        protected Button cancelButton;
        protected Button deleteButton;
        /// <summary>
        /// Category taken from the doccat query value, or 0 when that value is absent. It is passed
        /// to insert, update and delete.
        /// </summary>
        public int catid = 0;
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
            if (Request.QueryString["doccat"] == null)
            {
                catid =0;
            }
            else
            {
                // int.Parse throws a FormatException when doccat is present but is not an integer.
                catid = int.Parse(Request.QueryString["doccat"]);
            }
            // Guard on postback for an existing item: a user without design, admin or power-user
            // rights is sent to the deny page when a lookup filtered by their own userId returns
            // no row.
            if (this.Page.IsPostBack && itemId != 0 && !(maydesign || isadmin || ispoweruser) && DocHelper.GetDocByItemId(moduleId, itemId, userId).Count == 0)
            {
                Response.Redirect(PortalConst.DenyUrl);
            }
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				Reback();
                categoryname.DataSource = DeptHelper.GetDept();
                categoryname.DataTextField = "catname";
                // Text and value are both catname, so the category is stored and reselected by its
                // name (see the assignment to categoryname.Text below).
                categoryname.DataValueField = "catname";
                categoryname.DataBind();

                // Shows the same allow_ext list that UpLoadFile checks uploads against.
                lbl_allowext.Text = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();

                if(itemId != 0)
				{
					// Looks up the item with -1 instead of userId, so ownership is checked
					// separately below by comparing the row's uid.
					DataView dv = DocHelper.GetDocByItemId(moduleId,itemId,-1);
					
					if(dv.Count>0)
					{
						updateButton.Text = "更新";
						deleteButton.Visible = true;
						
						DataRowView drv = dv[0];


						if ( maydesign || isadmin ||ispoweruser)
						{

						}
						else
						{
							if (userId != int.Parse(drv["uid"].ToString()))
							{
								Response.Redirect(PortalConst.DenyUrl);
							}
						}


						this.docname.Text = drv["docname"].ToString();
						this.categoryname.Text = drv["categoryname"].ToString();
						this.intro.Text = drv["intro"].ToString();

                        this.docorder.Text = drv["docorder"].ToString();


						this.txt_url.Text  =drv["path"].ToString();
					}
				}
				else
				{
					updateButton.Text = "添加";
					deleteButton.Visible = false;
				}
			}
		}

		public void UpdateBtn_Click(Object sender, EventArgs e)
		{
            // These are read before UpLoadFile can run in this request, so they hold the values
            // that were posted with the form.
            string length = hf_length.Value;
            string ext = hf_ext.Value;
            string path = txt_url.Text;

			if (itemId <= 0)
			{

                // 上传文件

                if (string.IsNullOrEmpty(txt_url.Text) && !f.HasFile)
                {
                    Helper.Result(this, "请选择文件或者输入文档地址");
                    return;
                }

                // For a new item a typed address takes precedence: when txt_url is filled, any
                // chosen file is ignored and nothing is uploaded.
                if (txt_url.Text == "")
                {
                    path = UpLoadFile();
                    // An empty path means the extension was refused, and UpLoadFile has already
                    // shown the message.
                    if (path == "")
                    {
                        return;
                    }
                }
                // int.Parse throws when the order box is empty or not numeric, for example "" or
                // "1a".
                DocHelper.InsertDoc(moduleId, userId, DateTime.Now.ToString(), this.docname.Text, length, ext, intro.Text, path, this.categoryname.Text, int.Parse(docorder.Text), 1, username, catid);
				

			}
			else
			{
                // When editing, the precedence is reversed: a chosen file replaces the stored one
                // even if an address is also typed.
                if (f.HasFile || txt_url.Text != "")
                {
                    if (f.HasFile)
                    {
                        
                        path = UpLoadFile();

                        if (path == "")
                        {

                            return;

                        }
                    }
                    else
                    {
                        path = txt_url.Text;
                    }

                    DocHelper.UpdateDoc(itemId, moduleId, userId, DateTime.Now.ToString(), this.docname.Text, length, ext, intro.Text, path, this.categoryname.Text, int.Parse(docorder.Text), 1, username,catid);

                }
                else
                {

                    // With neither a file nor an address, the update sends "-1" as the length and
                    // empty strings as extension and path.
                    DocHelper.UpdateDoc(itemId, moduleId, userId, DateTime.Now.ToString(), this.docname.Text, "-1", "",  intro.Text, "", this.categoryname.Text, int.Parse(docorder.Text), 1, username, catid);

                }
                
            
			}
            Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

		

		public void DeleteBtn_Click(Object sender, EventArgs e)
		{

            // The delete is keyed by catid (from the query string) and itemId.
            DocHelper.DeleteDocByItemId(catid,itemId);


            Response.Redirect((string)this.ViewState["UrlReferrer"]);
			
		}

		public void CancelBtn_Click(Object sender, EventArgs e)
		{
			Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

        public string UpLoadFile()
        {

            if (f.HasFile)
            {

                // One folder per month, named in yyyy-MM format under uploads/. It is created on
                // first use.
                string dirpath = apppath + "uploads/" + DateTime.Now.ToString("yyyy-MM") + "/";

                if (!Directory.Exists(Server.MapPath(dirpath)))
                {
                    Directory.CreateDirectory(Server.MapPath(dirpath));

                }

                // Integer division truncates, so 1500 bytes gives 1 and 800 bytes gives 0.
                int length = f.PostedFile.ContentLength / 1024;

                hf_length.Value = length.ToString();

                string ext = System.IO.Path.GetExtension(f.PostedFile.FileName);

                string allow_ext = Helper.ReadConfigValue(Helper.ReadConfigXml("~/app_data/allow_ext.xml"), "allow_ext").ToString();

                // Rejected types return "", which the caller takes as a signal to stop without
                // saving.
                if (!Helper.IsAllowedExt(allow_ext, ext))
                {

                    Helper.Result(this, "无法上传该类型文件");
                    return "";

                }

                string path = "";

                // When checked, the name gets a yyyyMMddHHmmss_ prefix, so uploads with the same
                // name in one month get different paths. Without the prefix, SaveAs overwrites an
                // existing file with that name.
                if (cb_name.Checked)
                {

                    path = dirpath + DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + Path.GetFileName(f.PostedFile.FileName);

                }
                else
                {

                    path = dirpath + Path.GetFileName(f.PostedFile.FileName);

                }



                // ".pdf" becomes "PDF".
                ext = ext.ToUpper().Replace(".", "");

                hf_ext.Value = ext;

                f.PostedFile.SaveAs(Server.MapPath(path));

                // Returns the virtual path, not the mapped disk path; the caller stores this value
                // in the record.
                return path;
            }

            return "";

        }
	}
}
