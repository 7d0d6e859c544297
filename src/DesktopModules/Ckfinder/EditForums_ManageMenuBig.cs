/*
 * Power-user page listing top-level forum menus. Its grid is bound through a SqlDataSource.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Portal.BLL;

namespace Portal.Admin
{
	/// <summary>
	///	EditForums_ManageMenuBig 的摘要说明
	/// </summary>
	public class EditForums_ManageMenuBig : AdminPoweruserPage
	{

        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(this.Page.IsPostBack)
			{
				// On every postback, for example after grid edits, refreshes the cached forum data
				// under "v_forums".
				Helper.Refresh("v_forums");

            }
        }
	}
}
