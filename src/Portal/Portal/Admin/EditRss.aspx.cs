/*
 * Admin page that edits the RSS settings of one module. On first load it reads the module's stored
 * row and blocks users without design, admin or power-user rights who do not own it. It then
 * copies the feed URL, cache time, item count, display flags and proxy settings into the form. The
 * proxy panel is shown only while the proxy box is ticked. Update writes every field back with the
 * current time and user, and delete removes both the RSS record and the module itself.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Portal.BLL;
using System.Web.UI;
using System.Data;

namespace Portal.Admin
{
	public class EditRss : AdminWritePage
    {
        #region "窗体元素定义"
        protected TextBox src;
        protected TextBox cachetime;
        protected TextBox number;
        protected CheckBox showintro;
        protected CheckBox showdate;
        protected CheckBox isuseproxy;
        protected Panel pnlproxy;
        protected TextBox ip;
        protected TextBox port;
        protected TextBox proxyusername;
        protected TextBox proxypassword;
        protected Button Button1;
        protected Button Button2;
        protected Button Button3;
        #endregion
        
		protected void Page_Load(object sender, EventArgs e)
		{
            // The owner check is repeated on each postback, before any button handler runs. Only
            // the first row returned for the module is examined.
            if (Page.IsPostBack && !(maydesign || isadmin || ispoweruser))
            {
                DataView own = RssHelper.GetRssByModuleId(moduleId, -1).Tables[0].DefaultView;
                if (own.Count > 0 && userId != int.Parse(own[0]["uid"].ToString()))
                {
                    Response.Redirect(PortalConst.DenyUrl);
                }
            }
			if (!Page.IsPostBack)
			{
                Reback();
                DataView dv = RssHelper.GetRssByModuleId(moduleId, -1).Tables[0].DefaultView;
                if (dv.Count > 0)
                {   
                    DataRowView drv = dv[0];
                    
                    //验证权限
                    if (maydesign || isadmin || ispoweruser)
                    { }
                    else
                    {  
                        if (userId != int.Parse(drv["uid"].ToString()))
                            Helper.Result(this, PortalConst.DenyText, PortalConst.DenyUrl);
                    }

					src.Text = drv["rssUrl"].ToString();

                    cachetime.Text = drv["cachetime"].ToString();
                    number.Text = drv["number"].ToString();
                    // Flags are stored as 1 or 0; any value other than "1" leaves the box
                    // unchecked.
                    showdate.Checked = (drv["showdate"].ToString() == "1")? true : false;
                    showintro.Checked = (drv["showintro"].ToString() == "1") ? true : false;
                    isuseproxy.Checked = (drv["isuseproxy"].ToString() == "1") ? true : false;
                    ip.Text = drv["ip"].ToString();
                    port.Text = drv["port"].ToString();
                    proxyusername.Text = drv["proxyusername"].ToString();
                    proxypassword.Text = drv["proxypassword"].ToString();
                }
                InitPage();
			}
		}

        /// <summary>
        /// Called on first load and on each change of the proxy box, so the panel's visibility
        /// follows the checkbox.
        /// </summary>
        public void InitPage()
        {
            if (isuseproxy.Checked == true)
            {
                pnlproxy.Visible = true;
            }
            else
            {
                pnlproxy.Visible = false;
            }
        }
		//更新按钮
		public void UpdateBtn_Click(object sender, EventArgs e)
		{

            // Checkbox states are turned back into the same 1/0 form that Page_Load reads.
            int showintro1 = showintro.Checked ? 1 : 0;
            int showdate1 = showdate.Checked ? 1 : 0;
            int isuseproxy1 = isuseproxy.Checked ? 1 : 0;
            // cachetime and number must parse as integers or the save throws. A blank port is
            // stored as 0, so "  " gives 0 and "8080" gives 8080.
            RssHelper.RssInsertUpdate(moduleId, src.Text, int.Parse(cachetime.Text), int.Parse(number.Text),
                userId, showintro1, showdate1,
                  System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), username, proxyusername.Text, proxypassword.Text, isuseproxy1, ip.Text, port.Text.Trim() == "" ? 0 : int.Parse(port.Text));

            Response.Redirect(this.ViewState["UrlReferrer"].ToString());
		}
		//取消按钮
		public void CancelBtn_Click(object sender, EventArgs e)
		{
            Response.Redirect(this.ViewState["UrlReferrer"].ToString());
		}

        protected void isuseproxy_CheckedChanged(object sender, EventArgs e)
        {
            InitPage();
        }

        //删除按钮
        public void DelBtn_Click(object sender, EventArgs e)
        {
            // The RSS data is removed first, then the module, both keyed by the same moduleId.
            RssHelper.RssDelete(moduleId);
            TabHelper.DeleteModule(moduleId.ToString());
            Response.Redirect(this.ViewState["UrlReferrer"].ToString());
        }
	}
}
