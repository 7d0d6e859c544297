/*
 * Shows feedback messages by category. On first load it shows the no-reply link only to message
 * admins and, when the query string has no msgcatid, picks the first category from
 * portal_messagecat by orderid, then id. It then binds the category navigation and breadcrumb and
 * calls Bind, which loads topic messages for that category and hands them to Helper.PagedList
 * together with the repeater and pager.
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
using SiteUtils;
namespace Zalvatro.Web.Modules
{
    /// <summary>
    /// 信息反馈模块，新闻中的反馈中心参考它
    /// </summary>
    public class Messages : ModuleControl
    {
        protected HtmlGenericControl moduleblock;
        protected HtmlGenericControl moduleblocktitle;
        protected Zalvatro.Web.Portal.ModuleTitle portaltitle;
        protected Label lbl_pagetitle;
        protected Repeater rpt_msg_nav;
        protected PlaceHolder a_noreply;
        protected Literal lt_bc;
        protected Repeater ds_top;
        protected CollectionPager pg;

        /// <summary>
        /// 信息反馈分类ID
        /// </summary>
        public string _msgcatid = "0";
        /// <summary>
        /// 标签页ID
        /// </summary>
        public string _tabid = "0";

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            _tabid = TabId;
            _msgcatid = Request.QueryString["msgcatid"];

           

            if (!Page.IsPostBack)
            {
                //如果是版主则绑定 管理版主，信件班主  连接
                a_noreply.Visible = PortalHelper.ismsgadmin;


                // Unlike the other modules there is no redirect here: the chosen id is used
                // directly, and the lookup is not limited to one module.
                if (string.IsNullOrEmpty(_msgcatid))
                {

                    try
                    {
                        _msgcatid = DBHelper.Instance.ExeScalar(" select top 1 id from portal_messagecat order by orderid asc , id asc ").ToString();
                    }
                    catch { _msgcatid = "0"; }

                }

                rpt_msg_nav.DataSource = MessageHelper.GetMsgCategory();
                rpt_msg_nav.DataBind();

                lt_bc.Text = NavHelper.BuildLevel2Nav(_tabid, _msgcatid, "msg");

                Bind(_msgcatid);


            }


        }
        

        /// <summary>
        /// 绑定信息列表
        /// </summary>
        /// <param name="catid"></param>
        public void Bind(string catid)
        {

            DataSet messages = MessageHelper.GetTopicMessage(false, catid);


            // Paging is done inside Helper.PagedList, which receives the pager, the repeater and
            // the data set together.
            Helper.PagedList(pg, ds_top, messages);

        }
    }
}
