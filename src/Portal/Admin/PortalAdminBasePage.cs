/*
 * Base page for administrator-only pages, with a tab add/edit form built on it. The base
 * constructor redirects non-administrators on first requests and reads the module id. AddEditTab
 * reads tabid to choose between update and insert, fills the role checklist, and loads an existing
 * tab into the form. On save it writes the tab, adds one security row per selected role for a new
 * tab, clears the cached tab and module data, and returns to the tab list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Security;
public class PortalAdminBasePage : System.Web.UI.Page
{
    //每一页需要的模块id
    public int moduleId = 0;
    //是否为编辑状态
    public bool isedit = false;
    public PortalAdminBasePage()
    {
        // HttpContext.Current is null outside a request, and in that case both checks are skipped.
        if (HttpContext.Current != null) 
        {
            // The role check runs only on first requests, not on postbacks.
            if (!this.Page.IsPostBack)
            {
                if (!UserHelper.IsInAnyRoles(PortalConst.Administrators))
                {
                    HttpContext.Current.Response.Redirect(PortalConst.AccessDeny);
                }
            }

            if (HttpContext.Current.Request.QueryString["mid"] != null)
            {
                this.moduleId = int.Parse(HttpContext.Current.Request.QueryString["mid"]);
            }
        }
    }
    
}

namespace Portal.Admin
{
    public class AddEditTab : PortalAdminBasePage
    {
        protected TextBox tabname;
        protected TextBox taborder;
        protected HtmlTableRow tr_role;
        protected CheckBoxList authRoles;
        protected RadioButtonList istop;
        protected DropDownList target;
        protected TextBox url;
        protected HtmlTableRow tr1;
        protected HtmlTableRow tr3;
        protected TextBox rewritename;
        protected HtmlTableRow tr2;
        protected TextBox newtabid;
        protected Button insert;
        protected Button cancel;

        /// <summary>
        /// These fields hide the base members of the same name; isedit here is driven by tabid.
        /// </summary>
        public bool isedit = false;
        public int tabid = 0;
        public string sql = "";
        //绑定角色
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The presence of tabid is checked on every request, postbacks included, so
            // insert_click knows whether to update or insert.
            if (Request.QueryString["tabid"] != null)
            {
                tabid = int.Parse(Request.QueryString["tabid"]);
                isedit = true;
            }
            if (!this.Page.IsPostBack)
            {
                // The role list is bound before the stored values are applied, so
                // SetCheckBoxListValue has items to tick.
                InitPage();
                if (isedit)//编辑状态
                {
                    // Role selection is hidden when editing.
                    tr_role.Visible = false;
                    System.Data.DataView v = BLL.TabHelper.GetTabsById(tabid);
                    if (v.Count > 0)
                    {
                        this.insert.Text = "更新";
                        System.Data.DataRowView drv = v[0];
                        tabname.Text = drv["tabname"].ToString();
                        taborder.Text = drv["taborder"].ToString();
                        url.Text =drv["url"].ToString();
                        rewritename.Text = drv["rewritename"].ToString();
                        // Each lookup is wrapped so that a stored value missing from its list
                        // leaves the default selection instead of failing the page.
                        try
                        {
                            target.Items.FindByValue(drv["target"].ToString()).Selected = true;
                        }
                        catch
                        { }
                        try
                        {
                            istop.Items.FindByValue(drv["istop"].ToString()).Selected = true;
                        }
                        catch
                        { }

                        try
                        {
                            Helper.SetCheckBoxListValue(drv["accessroles"].ToString(), authRoles);
                        }
                        catch
                        { }
                        // Shows or hides the three rows to match the loaded istop choice.
                        InitView();                    
                    }
                }
                else
                {
                    // A new tab starts with the Everyone role ticked.
                    authRoles.Items.FindByText("Everyone").Selected = true;
                }
            }
        }
        public void InitPage()
        {
            // Items are cleared before binding, so appending bound items never duplicates roles.
            authRoles.AppendDataBoundItems = true;
            authRoles.Items.Clear();
            authRoles.DataSource = UsersHelper.GetAllRoles();
            authRoles.DataTextField = "rolename";
            authRoles.DataValueField = "rolename";
            authRoles.DataBind();
        }
        public void insert_click(object sender, System.EventArgs e)
        {
            string tabName = tabname.Text;
            // The order may be fractional; non-numeric text makes float.Parse throw.
            float tabOrder = float.Parse(taborder.Text);
            string strRoles = "";
            // isTop is 1 when no radio option is selected.
            int isTop = 1;
            if(istop.SelectedItem!=null)
            {
                isTop = int.Parse(istop.SelectedItem.Value);
            }
            string target1 = target.SelectedItem.Value;
            string url1 = url.Text;

            strRoles = Helper.GetCheckBoxListValue(authRoles);

            string newRewriteName = "";
            // With isTop 0 the rewrite name is blanked. Otherwise slashes are stripped, so
            // "news/list" becomes "newslist".
            if (isTop == 0)
            {
                newRewriteName = "";
            }
            else
            {
                newRewriteName = rewritename.Text.Replace("/", "");
            }



            if (isedit)
            {
                BLL.TabHelper.UpdateTab(tabid, tabName, strRoles, tabOrder, isTop, url1, target1, newRewriteName,"");
            }
            else
            {
                // The new tab id comes back as an object and is passed straight into the security
                // insert. This local variable hides the tabid field.
                object tabid = BLL.TabHelper.InsertTab(tabName, strRoles, tabOrder, isTop, url1, target1, newRewriteName,"");
                foreach (System.Web.UI.WebControls.ListItem li in authRoles.Items)
                {
                    if (li.Selected)
                    {
                        // Each ticked role gets its own portal_tabsecurity row with attribute
                        // 'group', sectype 'tab' and roletype 0, written through a fresh
                        // connection.
                        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
                        {
                            SqlCommand cmd = new SqlCommand(" insert into portal_tabsecurity(tabid,attribute,name,sectype,roletype) values(@tabid,'group',@name,'tab',0 ) ", conn);
                            cmd.Parameters.AddWithValue("@tabid", tabid);
                            cmd.Parameters.AddWithValue("@name", li.Text);
                            conn.Open();
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
          
            // Dropping these cache entries forces the next read to load the changed tab data.
            HttpContext.Current.Cache.Remove("portal_tabs");
            HttpContext.Current.Cache.Remove("portal_tabsecurity");
            HttpContext.Current.Cache.Remove("v_modules");
            HttpContext.Current.Cache.Remove("v_tab");
            Response.Redirect("Tabs.aspx");
        }

        protected void cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("Tabs.aspx");
        }

        protected void istop_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitView();
        }

        public void InitView()
        {
            // The second istop option hides the three rows; every other option shows them.
            if (istop.SelectedIndex==1)
            {
                tr1.Visible = false;
                tr2.Visible = false;
                tr3.Visible = false;
            }
            else
            {
                tr1.Visible = true;
                tr2.Visible = true;
                tr3.Visible = true;
            }
        }
    }
}
