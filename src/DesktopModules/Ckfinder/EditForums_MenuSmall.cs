/*
 * Power-user form for creating or editing a second-level forum menu (board). Edit mode is chosen
 * by the presence of smallid in the query string. On first load, InitPage binds the role
 * checkboxes and the parent menu list, and then RestoreInfo fills the fields when editing. On
 * submit, the menu row is inserted or updated, then board-user rows are rewritten in
 * portal_tabsecurity by AddEditBoard. Role rows are added by AddRole only for a new menu, because
 * the role list is hidden while editing. The handler then clears three cache entries and returns
 * to the menu list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using Portal.BLL;

namespace Portal.Admin
{
	/// <summary>
    ///		EditForums_MenuSmall 的摘要说明。
	/// </summary>
    public class EditForums_MenuSmall : AdminPoweruserPage
	{
        protected System.Web.UI.WebControls.DropDownList ddlBigId;
        protected System.Web.UI.WebControls.TextBox menuname;
        protected System.Web.UI.WebControls.CheckBox bold;
        protected System.Web.UI.WebControls.CheckBox italic;
        protected System.Web.UI.WebControls.CheckBox underline;
        protected System.Web.UI.WebControls.DropDownList color;
        protected System.Web.UI.WebControls.TextBox size;
        protected System.Web.UI.WebControls.TextBox description;
        protected System.Web.UI.WebControls.TextBox imgurl;
        protected System.Web.UI.WebControls.TextBox orderid;
        protected System.Web.UI.WebControls.TextBox bordernames;
        protected System.Web.UI.WebControls.CheckBoxList authRoles;
        protected System.Web.UI.WebControls.CheckBox cb_isshow;
        protected System.Web.UI.WebControls.Button btnSubmit;
        protected System.Web.UI.WebControls.Button Button1;
        /// <summary>
        /// Set from the smallid query value. A nonzero value also switches the page into edit mode
        /// through isedit.
        /// </summary>
        public int smallid = 0;
        public bool isedit = false;


			

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(this.Page.IsPostBack)
			{
				Helper.Refresh("v_forums");

            }

            if (Request.QueryString["smallid"] != null)
			{
                // int.Parse throws when smallid is not an integer.
                smallid = int.Parse(Request.QueryString["smallid"]);
				 isedit=true;
			}


			if(!IsPostBack)
			{

				// Roles must be bound before the defaults or stored values below can be selected.
				InitPage();
                ddlBigId.DataSource = ForumsHelper.GetAllBigmenu();
				ddlBigId.DataTextField = "bigmenuname";
				ddlBigId.DataValueField = "bigid";
				ddlBigId.DataBind();


				if(isedit)
				{
					// 编辑状态不能改角色
                    authRoles.Visible = false;
                    RestoreInfo();
					
					btnSubmit.Text = "更新";
				}
				else
				{
                    // Both role names must exist in the bound role list, because FindByText
                    // returns null otherwise.
                    authRoles.Items.FindByText("Everyone").Selected = true;
                    authRoles.Items.FindByText("Authenticated").Selected = true;

				}


			}
		}


		// 设置初始值

		void RestoreInfo()
        {
            // Expects at least one row: dv[0] throws when smallid matches no menu.
            DataView dv = ForumsHelper.GetSmallMenuById(smallid);
			DataRowView drv = dv[0];
            menuname.Text = drv["smallmenuname"].ToString();
            description.Text = drv["description"].ToString();
            orderid.Text = drv["smallorderid"].ToString();
            bordernames.Text = drv["bordernames"].ToString();

            // Only the stored string "1" counts as shown; any other value leaves the box
            // unchecked.
            cb_isshow.Checked = (drv["isshow"].ToString() == "1" ? true : false);

            string bigid = drv["bigid"].ToString();
            imgurl.Text = drv["imgurl"].ToString();
			// Any error here is swallowed, for example when the stored bigid is not in ddlBigId
			// (FindByValue returns null) or when the style string cannot be restored. The fields
			// filled above stay as they are.
			try
			{

				ddlBigId.Items.FindByValue(bigid).Selected = true;

                NewsHelper.RestoreFontStyle(bold, italic, underline, color, size, drv["style"].ToString());


			}
			catch
			{}
		 

		}

		protected void Clear(object sender, System.EventArgs e)
		{
            Response.Redirect("EditForums_ManageMenuSmall.aspx");
		}


		public void InitPage(){

            // Keeping appended items means the Clear call below is what prevents duplicate roles
            // if this runs again.
            authRoles.AppendDataBoundItems = true;
            authRoles.Items.Clear();

            authRoles.DataSource = UsersHelper.GetAllRoles();
            authRoles.DataTextField = "rolename";
            authRoles.DataValueField = "rolename";
            authRoles.DataBind();
		}

		protected void btnSubmit_Click(object sender, System.EventArgs e)
		{
			// Used only in edit mode, where it holds the same value as smallid.
			string menuid  = Request.QueryString["smallid"];
			int bigid  = int.Parse(ddlBigId.SelectedItem.Value);
			string title = menuname.Text;
			string descript=description.Text;
			string myorderid=orderid.Text;
			string image=imgurl.Text;
			// Visibility is stored as "1" or "0".
			string isshow=(cb_isshow.Checked?"1":"0");
            string bnames = bordernames.Text;
			string style = NewsHelper.FontStyle(bold,italic,underline,color,size);
			// 新加贴子
			if(!isedit)
			{
                // The returned new id is needed to attach board users and role rows to the new
                // menu.
                object forumid = ForumsHelper.InsertSmallMenu(image, title, descript, "", bnames, int.Parse(myorderid),isshow, bigid, style);
                this.AddEditBoard(int.Parse(forumid.ToString()), bnames);
                this.AddRole(forumid);
            }
			// 编辑
			else
			{
                // int.Parse on the order box throws when it is empty or not numeric, in both
                // branches.
                ForumsHelper.UpdateSmallMenuById(image, title, descript, "", bnames, int.Parse(myorderid), isshow, smallid, bigid, style);
                this.AddEditBoard(Convert.ToInt32(menuid), bnames); 
			}

		      
            // Removes the cached menu and security data so the next read picks up the changes.
            this.Cache.Remove("v_forums_menubig");
            this.Cache.Remove("v_forums_menu");
            Cache.Remove("portal_tabsecurity");

            Response.Redirect("EditForums_ManageMenuSmall.aspx");


		}

        #region 设置权限

        /// <summary>
        /// Replaces the board-user list of one forum: every 'board' row for that tabid is deleted,
        /// then one insert is sent per name. The names are taken from a comma-separated string and
        /// sent in a single batch. Empty entries are skipped and names are not trimmed, so "a,,b"
        /// gives two inserts and "a, b" stores " b" with its space.
        /// </summary>
        public void AddEditBoard(int forumid,string usernames)
        {


            DBHelper.Instance.ExeNonquery(" delete from portal_tabsecurity where sectype='board' and  tabid=" + forumid);



            string sql = "";
            string[] users = usernames.Split(',');

            foreach (string username in users)
            {



                if (username != "")
                {
                    // Each single quote is doubled so that a name containing an apostrophe stays
                    // inside the string literal.
                    sql = sql + "  insert into portal_tabsecurity(tabid,name,sectype) values(" + forumid + ", '" + username.Replace("'", "''") + "', 'board' ) ; ";
                }

            }


            // When every entry was empty, no insert batch is sent, and the forum is left with no
            // board rows.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);


            }


        }

        

        /// <summary>
        /// 设置用户获得了什么权限.什么操作，查看，编辑 管理。 增加角色，增加用户。 直接插入第一个
        /// </summary>
        /// <param name="forumid">版块编号</param>

        public void AddRole(object forumid)
        {



            string sql = "";

                foreach(ListItem li in authRoles.Items)
                {

                    if(li.Selected)
                    {

                        sql += " insert into portal_tabsecurity(tabid,attribute,name,sectype,roletype) values(" + forumid + ",'group','" + li.Text.Replace("'", "''") + "','forum',0 ) ;  ";
                    }
                }

                if(sql != "")
                {

                DBHelper.Instance.ExeNonquery(sql);
                }

        }


        #endregion

	}
}
