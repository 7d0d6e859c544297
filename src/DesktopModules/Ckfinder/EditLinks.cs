/*
 * Admin page for adding, editing and deleting a link in a module. Title, URL, order, logo and
 * target are kept per item. On a postback for an existing link, a user without design, admin or
 * power-user rights is redirected away unless they own the row. First load fills the form when
 * itemId is nonzero, and each button redirects back to the UrlReferrer address held in ViewState.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Portal.BLL;

namespace Portal.Admin
{
	/// <summary>
	///		EditLinks 的摘要说明。
	/// </summary>
	public class EditLinks : AdminWritePage
	{
        protected System.Web.UI.WebControls.TextBox TitleField;
        protected System.Web.UI.WebControls.RequiredFieldValidator Req1;
        protected System.Web.UI.WebControls.TextBox UrlField;
        protected System.Web.UI.WebControls.RequiredFieldValidator Req2;
        protected System.Web.UI.WebControls.TextBox ViewOrderField;
        protected System.Web.UI.WebControls.TextBox target;
        protected System.Web.UI.WebControls.TextBox Logo;
        protected System.Web.UI.WebControls.Button updateButton;
        protected System.Web.UI.WebControls.Button cancelButton;
        protected System.Web.UI.WebControls.Button deleteButton;


		protected void Page_Load(object sender, System.EventArgs e)
		{
			// The row is loaded with -1 and its uid compared with userId, so a missing row and a
			// row owned by someone else both send the user to the deny page.
			if (this.Page.IsPostBack && itemId != 0 && !(maydesign || isadmin || ispoweruser))
			{
				DataView own = LinkHelper.GetLinkByItemId(moduleId, itemId, -1);
				// int.Parse throws when the stored uid is not an integer.
				if (own.Count == 0 || userId != int.Parse(own[0]["uid"].ToString()))
				{
					Response.Redirect(PortalConst.DenyUrl);
				}
			}
			if (!this.Page.IsPostBack)
			{
						
				Reback();

				if(itemId != 0)
				{
					// Loaded again with -1 for display; ownership is checked below before the
					// fields are filled.
					DataView dv = LinkHelper.GetLinkByItemId(moduleId,itemId,-1);
					
					if(dv.Count>0)
					{
						updateButton.Text = "更新";
						deleteButton.Visible = true;
						DataRowView drv = dv[0];

						// 判断权限
						if ( maydesign || isadmin || ispoweruser)
						{
						}
						else
						{
							if (userId != int.Parse(drv["uid"].ToString()))
							{
								Helper.Result(this , PortalConst.DenyText, PortalConst.DenyUrl);
							}
						}
						

						this.TitleField.Text = drv["title"].ToString();
						this.UrlField.Text = drv["url"].ToString();
						this.ViewOrderField.Text = drv["vieworder"].ToString();
						this.Logo.Text = drv["logo"].ToString();
						this.target.Text = drv["target"].ToString();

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
			if(itemId == 0)
			{
                // The view order must parse as an integer, for example "10", or int.Parse throws.
                // The same applies to the update below.
                LinkHelper.InsertLink(moduleId, userId, DateTime.Now.ToString(), TitleField.Text, UrlField.Text, int.Parse(ViewOrderField.Text), Logo.Text, target.Text, username);
			}
			else
			{
                LinkHelper.UpdateLink(itemId, moduleId, userId, DateTime.Now.ToString(), TitleField.Text, UrlField.Text, int.Parse(ViewOrderField.Text), Logo.Text, target.Text, username);

			}
			Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

		protected void DeleteBtn_Click(object sender, System.EventArgs e)
		{
			

			// Deletes by moduleId and itemId. No row is re-read here; the postback guard in
			// Page_Load has already checked ownership.
			LinkHelper.DeleteLinkByItemId(moduleId,itemId);
			Response.Redirect((string)this.ViewState["UrlReferrer"]);

		}

		protected void CancelBtn_Click(object sender, System.EventArgs e)
		{
			Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

	}
}
