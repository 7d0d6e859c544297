/*
 * Shows one news item. It reads the row from v_news and redirects to the item's url when that is
 * set. Otherwise it fills the date, source link and title and builds links to the neighbouring
 * items of the same category. GetNewsContents loads the body as one row for the main text plus one
 * row per extra page, and Helper.PagedList binds it through the cp pager to rpt_detail.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Portal.BLL;
using Portal.Code;
using System.DirectoryServices;
using Zalvatro.Web.Portal;


namespace Zalvatro.Web.Portal
{
    /// <summary>
    /// 新闻相关操作脚本
    /// </summary>
    public class News_detail : Basepage
    {
        protected Label lbl_pagetitle;
 
        public int _itemid = 0;
        public int _mid = 0;
        public int _tabid = 0;
        public int _newscatid = 0;

        

        protected Repeater rpt_news_nav;
        protected Literal lt_bc;
        protected Label lbl_title;
        protected Literal lt_adddate;
        protected HyperLink hl_source;
        protected HyperLink hl_prev;
        protected HyperLink hl_next;
        protected Repeater rpt_detail;
        protected global::SiteUtils.CollectionPager cp;
        protected void Page_Load(object sender, EventArgs e)
        {
            // All four query values are required; int.Parse throws if any is missing or not
            // numeric.
            _itemid = int.Parse(Request.QueryString["itemid"]);
            _mid = int.Parse(Request.QueryString["mid"]);
            _tabid = int.Parse(Request.QueryString["tabid"]);
            _newscatid = int.Parse(Request.QueryString["newscatid"]);
            

            DataSet ds = DBHelper.Instance.ExeDataSet(" select * from v_news  where itemid=" + _itemid);

            if (!Page.IsPostBack)
            {
                rpt_news_nav.DataSource = NewsHelper.GetNewsCategory(_mid, -1);
                rpt_news_nav.DataBind();
               

                // The category list and breadcrumb are bound only on the first request.
                lt_bc.Text = NavHelper.BuildLevel3Nav(_tabid.ToString(), _newscatid.ToString(), _itemid, "news");
              
              
            }

            if (ds.Tables[0].Rows.Count > 0)
            {
                 int maxitemid = 0;
                int minitemid = 0;
                string catid = "0";
                string url = "";
                DataSet ds_news = new DataSet();
                DataRow dr=ds.Tables[0].Rows[0];
                    catid = dr["catid"].ToString();
                url = dr["url"].ToString();
                // An item with a non-empty url is sent there instead of being shown.
                // Response.Redirect ends the request, so no further fields are filled.
                if (url != "")
                {
                    Response.Redirect(url);
                    return;
                }

                lt_adddate.Text = PortalHelper.GetDate(dr["adddate"]);
                hl_source.Text = dr["source"].ToString();
                hl_source.NavigateUrl = dr["sourcelink"].ToString();
                // Sets both the browser title and the heading label to the item title.
                Page.Title = lbl_title.Text = dr["title"].ToString();

                // Neighbours are looked up in the catid of the item row, not the newscatid query
                // value, and the built links carry that catid. As on the message page, "next" is
                // the largest lower itemid: with items 10, 14 and 20 and current 14, next is 10
                // and prev is 20.
                string sql = @"
        select Max(itemid) as next from v_news where catid=" + catid + " and itemid<" + _itemid +
                   @" 
        select MIN(itemid) as prev  from v_news where catid=" + catid + " and itemid>" + _itemid;
                ds_news = DBHelper.Instance.ExeDataSet(sql);




                // An aggregate over no rows returns one NULL row whose text is empty; that maps to
                // 0 and disables the link.
                if (ds_news.Tables[0].Rows[0][0].ToString() == "")
                {
                    maxitemid = 0;
                }
                else
                {
                    maxitemid = int.Parse(ds_news.Tables[0].Rows[0][0].ToString());
                }



                if (ds_news.Tables[1].Rows[0][0].ToString() == "")
                {
                    minitemid = 0;
                }
                else
                {
                    minitemid = int.Parse(ds_news.Tables[1].Rows[0][0].ToString());
                }

                if (maxitemid > 0)
                {
                    hl_next.CssClass = "btn   btn-default";
                    hl_next.NavigateUrl = "news_detail.aspx?itemid=" + maxitemid
                    + "&newscatid=" + catid + "&tabid=" + _tabid + "&mid=" + _mid;
                }
                else
                {
                    hl_next.NavigateUrl = "#";
                    hl_next.CssClass = "btn   btn-default";
                    hl_next.Enabled = false;
                }

                if (minitemid > 0)
                {
                    hl_prev.CssClass = "btn   btn-default";
                    hl_prev.NavigateUrl = "news_detail.aspx?itemid=" + minitemid
                    + "&newscatid=" + catid + "&tabid=" + _tabid + "&mid=" + _mid;
                }
                else
                {
                    hl_prev.NavigateUrl = "#";
                    hl_prev.CssClass = "btn   btn-default";
                    hl_prev.Enabled = false;

                }
            }

                //获取新闻详情
                DataSet newstext= GetNewsContents(_itemid);
                // This runs even when no v_news row was found, so the body query still executes
                // for the given itemid.
                Helper.PagedList(this.cp, this.rpt_detail, newstext);
          
            
        }

        /// <summary>
        /// 读取新闻详情（自动分页）
        /// </summary>
        /// <param name="newsid"></param>
        /// <returns></returns>
        public static DataSet GetNewsContents(int newsid)
        {
            // The main text from portal_news comes first, then each portal_newspages row for the
            // item in pageindex order; UNION ALL keeps every row. TOP 100 PERCENT is what lets SQL
            // Server accept ORDER BY inside the derived table.
            string sql = @"
select contents from portal_news where itemid=" + newsid +
    @"
union all 
select contents from ( select top 100 percent pagecontents as contents from portal_newspages where newsid=" + newsid + " order by pageindex asc ) as T";

            return DBHelper.Instance.ExeDataSet(sql);
        }

     
    }
}
