/*
 * Shows one news category of a portal module. On first load without newscatid, it finds the
 * module's first category and redirects with its id. It then binds the category navigation, the
 * breadcrumb and the editor-only add link to AddNews.aspx. PreRender binds the news list on every
 * request for the category in the field.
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
    /// News 新闻模块
    /// </summary>
    public class News : ModuleControl
    {
        protected HtmlGenericControl moduleblock;
        protected HtmlGenericControl moduleblocktitle;
        protected Zalvatro.Web.Portal.ModuleTitle portaltitle;
        protected Label lbl_pagetitle;
        protected Repeater rpt_news_nav;
        protected Literal lt_bc;
        protected HyperLink News_Add;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        /// <summary>
        /// 新闻分类ID
        /// </summary>
        public string _newscatid = "0";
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
            // Read on every request so that PreRender has the id on postbacks as well.
            _newscatid = Request.QueryString["newscatid"];
            _mid = ModuleId;
            News_Add.Visible = IsEditable;
            


            if (!Page.IsPostBack)
            {




                //首次加载，确定新闻分类并绑定新闻分类导航
                if (string.IsNullOrEmpty(_newscatid))
                {
                    try
                    {
                        // News categories are keyed by catid rather than id, ordered by orderid
                        // and then catid. Any exception from the lookup or from ToString leaves
                        // "0".
                        _newscatid = DBHelper.Instance.ExeScalar("select top 1 catid   from portal_newscategory where moduleid=" + ModuleId + " order by orderid asc, catid asc  ").ToString();
                    }
                    catch
                    {

                        _newscatid = "0";
                    }
                    if (_newscatid != "0")
                    {
                        // The redirect puts the category into the URL and ends this response; with
                        // "0" the page goes on without a category.
                        Response.Redirect("default.aspx?tabid=" + TabId + "&newscatid=" + _newscatid, true);
                    }
                }
               

                rpt_news_nav.DataSource = NewsHelper.GetNewsCategory(_mid, -1);
                rpt_news_nav.DataBind();
                
                lt_bc.Text = NavHelper.BuildLevel2Nav(_tabid, _newscatid, "news");
                //加载新增新闻
                News_Add.NavigateUrl = "~/admin/AddNews.aspx?mid=" + _mid + "&newscatid=" + _newscatid + "&tabid=" + _tabid;
                  
        
                  
                    
                 
            }
        }

      

        /// <summary>
        /// PreRender
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // int.Parse requires _newscatid to be numeric here, either from the query string or
            // from the lookup or "0" above.
            DataSet newss = NewsHelper.GetNewsListByCatid(int.Parse(_newscatid), -1);

            lv_lists.DataSource = newss;
            lv_lists.DataBind();
        }
      
    }
}
