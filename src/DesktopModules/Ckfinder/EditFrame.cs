/*
 * Edit page for a module's embedded frame: the source address, width and height. One record exists
 * per moduleId. Save inserts or updates that record. Delete removes the record and then the module
 * itself.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Dotnet.Controls;
using Portal.BLL;

namespace Portal.Admin
{
	/// <summary>
	///		EditFrame 的摘要说明。
	/// </summary>
	public class EditFrame : AdminWritePage
	{
        protected System.Web.UI.WebControls.TextBox src;
        protected System.Web.UI.WebControls.TextBox frmwidth;
        protected System.Web.UI.WebControls.TextBox frmheight;
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				Reback();
				// Fetched with -1, and ownership is checked below by comparing the row's uid with
				// userId.
				DataView dv = FrameHelper.GetFrameByModuleId(moduleId,-1).Tables[0].DefaultView;
				if(dv.Count>0)
				{
					DataRowView drv = dv[0];
					// 判断权限

					if ( maydesign || isadmin ||ispoweruser)
					{
					}
					else
					{
						if (userId != int.Parse(drv["uid"].ToString()))
						{
							Helper.Result(this , PortalConst.DenyText, PortalConst.DenyUrl);
						}
					}

                    // Fields are filled only when a record exists; otherwise the form starts empty
                    // for a new frame.
                    src.Text = drv["framesrc"].ToString();

                    frmheight.Text = drv["frmheight"].ToString();
                    frmwidth.Text = drv["frmwidth"].ToString();

				}
			}
		}

		public void UpdateBtn_Click(Object sender, EventArgs e)
		{
            // One call both inserts and updates, keyed by moduleId. Width and height must parse as
            // integers or int.Parse throws.
            FrameHelper.FrameInsertUpdate(moduleId, src.Text, int.Parse(frmwidth.Text), int.Parse(frmheight.Text), userId, username, DateTime.Now.ToString());
				
			Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

		public void CancelBtn_Click(Object sender, EventArgs e)
		{
			Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

		public void DelBtn_Click(Object sender, EventArgs e)
		{

            // Frame data is deleted before the module that owns it.
            FrameHelper.FrameDelete(moduleId, userId);


			// 删除模块同时也会删除权限
            TabHelper.DeleteModule(moduleId.ToString());
			Response.Redirect((string)this.ViewState["UrlReferrer"]);			
		}
	}
}
