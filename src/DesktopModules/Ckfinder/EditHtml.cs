/*
 * Edit page for a module's HTML content. The isservercode choice ("0", "1" or "2") decides which
 * editor layout InitPage applies. Users with design, admin or power-user rights load the module's
 * record with -1; other users load it with their own userId. Save writes the text and mode in one
 * insert-or-update call, and delete removes the content and then the module.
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
	///		EditHtml 的摘要说明。
	/// </summary>
	public class EditHtml : AdminWritePage
	{
        protected Panel pnlNeedJs;
        protected RadioButtonList isservercode;
        protected Dotnet.Controls.HtmlEdit htmltext;
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;
        protected Panel pnl_intro;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!this.Page.IsPostBack)
			{
				Reback();
				DataView dv ;                
				if ( maydesign || isadmin ||ispoweruser)
				{
					dv = HtmlHelper.GetHtmlByModuleId(moduleId,-1).Tables[0].DefaultView;
				}
				else
				{
					dv = HtmlHelper.GetHtmlByModuleId(moduleId,userId).Tables[0].DefaultView;
				}
				

				if(dv.Count>0)
				{
					DataRowView drv = dv[0];
					htmltext.Text = (string)drv["html"];					
					isedit = true;
					// The stored mode must be one of the list values, because FindByValue returns
					// null otherwise.
					isservercode.Items.FindByValue(drv["isservercode"].ToString()).Selected = true;
				}
				else
				{
					isedit = false;
					// With no record, the first mode is preselected, so SelectedItem is not null
					// when InitPage reads it.
					isservercode.SelectedIndex=0;
				}

				// Runs after the mode is selected, because the layout depends on it.
				InitPage();
			}
		}

		public void UpdateBtn_Click(Object sender, EventArgs e)
		{
			// Timestamp is written in yyyy-MM-dd HH:mm:ss form.
			HtmlHelper.HtmlInsertUpdate(moduleId,htmltext.Text,userId.ToString(),username,DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),isservercode.SelectedItem.Value);
			Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

		public void CancelBtn_Click(Object sender, EventArgs e)
		{
			Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

		public void DelBtn_Click(Object sender, EventArgs e)
		{

            

            HtmlHelper.HtmlDelete(moduleId);
			// 删除模块同时也会删除权限

            TabHelper.DeleteModule(moduleId.ToString());

			Response.Redirect((string)this.ViewState["UrlReferrer"]);			
		}

		protected void isservercode_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Reapplies the layout whenever the user switches mode.
			InitPage();
		}

		public void InitPage()
		{
			if(isservercode.SelectedItem.Value=="1")
			{
				pnlNeedJs.Visible=false;
				htmltext.HtmlModule="SingleLine";
				pnl_intro.Visible=true;
				htmltext.Height=28;
				htmltext.Width=600;
			}
            if (isservercode.SelectedItem.Value == "0")
            {
                pnlNeedJs.Visible = true;
                htmltext.HtmlModule = "MultiLine";
                pnl_intro.Visible = false;
            } 
            if(isservercode.SelectedItem.Value=="2")
            {
                pnlNeedJs.Visible=false;
                htmltext.HtmlModule="simplemultiLine";
                htmltext.Height=80;
                pnl_intro.Visible=false;
                htmltext.Width=600;
            }


		}

	}

}
