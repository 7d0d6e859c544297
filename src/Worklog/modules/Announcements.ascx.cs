/*
 * Shows one announcement category of a portal module. On first load with no announcecatid in the
 * query string, it looks up the module's first category by orderid, then id, and redirects to the
 * same page with that id. It then binds the category navigation, the breadcrumb and the add link,
 * which only editors see. The list itself is bound in PreRender on every request from the category
 * id held in the field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
using Portal.Code;

namespace Zalvatro.Web.Modules
{
    /// <summary>
    /// Announcements   通知模块
    /// </summary>
    public class Announcements : ModuleControl
    {
        protected HtmlGenericControl moduleblock;
        protected HtmlGenericControl moduleblocktitle;
        protected Zalvatro.Web.Portal.ModuleTitle Title1;
        protected Label lbl_pagetitle;
        protected Repeater rpt_announce_nav;
        protected Literal lt_bc;
        protected HyperLink Announce_Add;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        /// <summary>
        /// 通知分类ID
        /// </summary>
        public string _announcecatid = "0";
        /// <summary>
        /// 标签页ID
        /// </summary>
        public string _tabid = "0";
        /// <summary>
        /// 模块ID
        /// </summary>
        public int _mid = 0;
        
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            _tabid = TabId;
            // The id is read on every request, postbacks included, so PreRender has a value to
            // work with.
            _announcecatid = Request.QueryString["announcecatid"];
            _mid = ModuleId;
            Announce_Add.Visible = IsEditable;
            if (!Page.IsPostBack)
            {

                //首次加载，确定通知分类并绑定通知分类导航
                if (string.IsNullOrEmpty(_announcecatid))
                {
                    try
                    {
                        // Any exception from the lookup or from ToString leaves "0", meaning no
                        // category.
                        _announcecatid = DBHelper.Instance.ExeScalar("select top 1 id   from Portal_Announcementscat where moduleid=" + ModuleId + " order by orderid asc, id asc  ").ToString();
                    }
                    catch
                    {

                        _announcecatid = "0";
                    }
                    // Redirecting puts the found id into the URL so the next request skips this
                    // lookup, and passing true ends the current response. With "0" the page
                    // renders with no category selected.
                    if (_announcecatid != "0")
                    {
                        Response.Redirect("default.aspx?tabid=" + TabId + "&announcecatid=" + _announcecatid, true);
                    }
                }


                rpt_announce_nav.DataSource = AnnounceHelper.GetAnnounceCategory(_mid, -1);
                rpt_announce_nav.DataBind();

                // The breadcrumb is built from the tab, the chosen category and the "announce"
                // kind.
                lt_bc.Text = NavHelper.BuildLevel2Nav(_tabid, _announcecatid, "announce");
                //加载新增通知
                Announce_Add.NavigateUrl = "~/admin/EditAnnouncements.aspx?mid=" + _mid + "&announcecatid=" + _announcecatid + "&tabid=" + _tabid;
            }
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            int announcecatid;
            // TryParse turns a missing or non-numeric id into 0 instead of throwing; for example,
            // null gives category 0 and an empty list.
            int.TryParse(_announcecatid, out announcecatid);
            DataSet anoutcedss = AnnounceHelper.GetAnnounceListByCatid(announcecatid, -1);

            lv_lists.DataSource = anoutcedss;
            lv_lists.DataBind();
        }
    }
}
