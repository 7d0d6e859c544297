/*
 * Power-user form for creating or editing a top-level forum menu. Edit mode is chosen by the bigid
 * query value. On submit, the menu is inserted or updated, the "v_forums" cache is refreshed, and
 * the page returns to the top-level menu list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Portal.BLL;

namespace Portal.Admin
{
	/// <summary>
    ///		EditForums_MenuBig 的摘要说明。
	/// </summary>
    public class EditForums_MenuBig : AdminPoweruserPage
	{
        protected System.Web.UI.WebControls.TextBox menuname;
        protected System.Web.UI.WebControls.TextBox intro;
        protected System.Web.UI.WebControls.TextBox orderid;
        protected System.Web.UI.WebControls.Button btnSubmit;
        protected System.Web.UI.WebControls.Button Button1;

        bool isedit = false;
        int bigid = 0;


		protected void Page_Load(object sender, System.EventArgs e)
		{

            if (Request.QueryString["bigid"] != null)
			{
                // int.Parse throws when bigid is not an integer.
                bigid = int.Parse(Request.QueryString["bigid"]);
				 isedit=true;
			}
			// Fields are restored only on first load, so text typed before a postback is not
			// overwritten.
			if(isedit && !this.Page.IsPostBack)
			{  
				RestoreInfo();
			}


			// 在此处放置用户代码以初始化页面
			if(this.Page.IsPostBack)
			{
				Helper.Refresh("v_forums");

            }
        }

        // 设置初始值

        void RestoreInfo()
        {
            DataView dv = ForumsHelper.GetBigMenuById(bigid);
            // When no row matches bigid, the fields stay empty, but submitting still runs the
            // update path.
            if (dv.Count > 0)
            {
                DataRowView drv = dv[0];
                menuname.Text = drv["bigmenuname"].ToString();
                intro.Text = drv["intro"].ToString();
                orderid.Text = drv["bigorderid"].ToString();

            }
        }

        protected void Clear(object sender, System.EventArgs e)
        {
            Response.Redirect("EditForums_ManageMenuBig.aspx");
        }

        protected void btnSubmit_Click(object sender, System.EventArgs e)
        {
            // 新加贴子
            if (!isedit)
            {
                // int.Parse throws when the order box is empty or not numeric.
                ForumsHelper.InsertBigMenu (menuname.Text, intro.Text, int.Parse(orderid.Text));
            }
            // 编辑
            else
            {
                ForumsHelper.UpdateBigMenu(menuname.Text, intro.Text,bigid, int.Parse(orderid.Text));
            }

            Helper.Refresh("v_forums");

            Response.Redirect("EditForums_ManageMenuBig.aspx");
        }


	}
}
