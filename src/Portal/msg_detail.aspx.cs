/*
 * Shows one message with its replies for a message category, plus links to the neighbouring
 * top-level messages in the same category. All of the work runs in Page_PreRender on every
 * request. The query values are read first. The category's audit flag then picks one of two sets
 * of SQL text. These are run in turn to fill the title, body and date labels, the reply repeater
 * and the previous/next links.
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

namespace Portal.Portal
{
    /// <summary>
    /// 留言相关操作脚本
    /// </summary>
    public class Msg_Detail : Basepage
    {
        protected Label lbl_pagetitle;
        protected System.Web.UI.WebControls.Repeater rpt_msg_nav;
        public int _itemid = 0;
        public string _msgcatid = "0";
        public string _tabid = "0";

        public bool ismsgadmin = false;


        

        protected Literal lt_bc;
        protected Label lbl_title;
        protected Literal lt_releasedept;
        protected Literal lt_username;
        protected Literal lt_adddate;
        protected HyperLink hl_prev;
        protected HyperLink hl_next;
        protected PlaceHolder ph_reply;
        protected Label lbl_detail;
        protected Label lbl_adddate;
        protected Repeater rpt_reply;
        /// <summary>
        /// The category list and breadcrumb are bound only on the first request; everything else is
        /// rebuilt on every request.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            int tabid;
            // A missing or non-numeric tabid or msgcatid leaves the parsed value at 0, so the
            // field becomes "0". itemid has no such fallback: int.Parse throws if it is missing or
            // not a number.
            int.TryParse(Request.QueryString["tabid"], out tabid);
            _tabid = tabid.ToString();
            int msgcatid;
            int.TryParse(Request.QueryString["msgcatid"], out msgcatid);
            _msgcatid = msgcatid.ToString();
            _itemid = int.Parse(Request.QueryString["itemid"]);

            ismsgadmin = PortalHelper.ismsgadmin;
            // Only message admins see the reply placeholder; the same flag later lifts the ispass
            // filter.
            ph_reply.Visible = ismsgadmin;

            DataSet ds = TabHelper.GetAllModules();
            DataView dv = new DataView(ds.Tables[0]);
            // Keeps the module rows whose tabid matches. With no match the page title is left
            // empty instead of indexing an empty view.
            dv.RowFilter = "tabid=" + _tabid;
            lbl_pagetitle.Text = dv.Count > 0 ? dv[0]["modulename"].ToString() : "";
         
            if (!Page.IsPostBack)
            {
               

                // 绑定所有留言分类
                rpt_msg_nav.DataSource = MessageHelper.GetMsgCategory();
                rpt_msg_nav.DataBind();

               
                lt_bc.Text = NavHelper.BuildLevel3Nav(_tabid, _msgcatid, _itemid, "msg");
               
               
            }

            // 取得此栏目是否需要审核
            // 以及分类栏目的内容 
            string needaudit = "";
            // Reads the category's needaudit value. If the category row does not exist, HasRows is
            // false and needaudit stays empty, which selects the unfiltered queries below.
            SqlDataReader dr = DBHelper.Instance.ExeDataReader("  select needaudit from portal_messagecat where id=" + _msgcatid);
             dr.Read();
            if (dr.HasRows)
            {
                needaudit = dr["needaudit"].ToString();

            }
             dr.Close();

             string sql_item = "";
             string sql = "";
             string sql_reply = "";
            // Only visitors who are not message admins, in a category whose needaudit is "1", are
            // limited to rows with ispass=1. Admins, and categories without auditing, see every
            // row.
            if ((needaudit=="1")&& (!ismsgadmin))
            {
               // 先要判定网站后台是否需要审核
                // 是，查询条件添加审核检查
               sql_item=@"
select  *  from portal_messages where pid=0 and ispass=1  and itemid=" + _itemid
                 + "    \r\nunion\r\nselect * from portal_messages where pid=" + _itemid + " and ispass=1  ";
                 // One batch with two SELECTs, so the result holds two tables. "next" is the
                 // largest smaller itemid and "prev" the smallest larger one among the category's
                 // top-level messages; e.g. with ids 5, 8 and 12 and current 8, next is 5 and prev
                 // is 12.
                 sql= @"
        select Max(itemid) as next from portal_messages where catid=" + _msgcatid + " and  pid=0 and ispass=1  and itemid<" + _itemid +
        @" 
        select MIN(itemid) as prev  from portal_messages where catid=" + _msgcatid + " and pid=0 and ispass=1  and itemid>" + _itemid;
               // The reply query is the same in both branches and has no ispass condition; replies
               // come back in itemid order.
               sql_reply = "   select contents, replydate from portal_messages where pid=" + _itemid + " order by itemid asc  ";
            }
            else
            {
                // 否，不审核
                 sql_item=@"
select  *  from portal_messages where pid=0    and itemid=" + _itemid
                 + "    \r\nunion\r\nselect * from portal_messages where pid=" + _itemid + "    ";
                 sql = @"
        select Max(itemid) as next from portal_messages where catid=" + _msgcatid + " and  pid=0    and itemid<" + _itemid +
        @" 
        select MIN(itemid) as prev  from portal_messages where catid=" + _msgcatid + " and pid=0   and itemid>" + _itemid;
                 sql_reply = "   select contents,replydate from portal_messages where pid=" + _itemid + " order by itemid asc  ";
            }
            // The item query unions the top-level message with the rows whose pid is this itemid;
            // the labels take their text from whichever row comes first.
            DataSet msg = DBHelper.Instance.ExeDataSet(sql_item);
            DataTable dt=msg.Tables[0];
            if (dt.Rows.Count>0)
            {
                DataRow dr_msg=dt.Rows[0];
                lbl_title.Text = dr_msg["title"].ToString();
                lbl_detail.Text = dr_msg["contents"].ToString();
                lbl_adddate.Text=dr_msg["adddate"].ToString();
            }
           
            DataSet ds_contents = DBHelper.Instance.ExeDataSet(sql_reply);

            rpt_reply.DataSource =ds_contents;
            rpt_reply.DataBind();


            int maxitemid=0;
            int minitemid=0;
            DataSet ds_next_prev = DBHelper.Instance.ExeDataSet(sql);
       

            // MAX and MIN over no rows still return one row holding NULL, so Rows[0] exists and
            // its text is empty. That case maps to 0, meaning no neighbour.
            if (ds_next_prev.Tables[0].Rows[0][0].ToString() =="" )
            {
                maxitemid = 0;
            }  
            else
            {
                maxitemid=int.Parse(ds_next_prev.Tables[0].Rows[0][0].ToString());
            }
            
            
            
            if ( ds_next_prev.Tables[1].Rows[0][0].ToString() =="")
            {
             minitemid = 0;
            }  
            else
            {
                minitemid=int.Parse(ds_next_prev.Tables[1].Rows[0][0].ToString());
            }

            // A neighbour id of 0 disables the link and points it at "#". A real id builds a link
            // that keeps tabid and msgcatid.
            if (maxitemid > 0)
            {
                hl_next.CssClass = "btn   btn-default";
                hl_next.NavigateUrl = "msg_detail.aspx?tabid=" + _tabid + "&itemid=" + maxitemid + "&msgcatid=" + _msgcatid;
            }
            else
            {
                hl_next.NavigateUrl = "#";
                hl_next.CssClass = "btn   btn-default";
                hl_next.Enabled=false;
            }

            if (minitemid > 0)
            {
                hl_prev.CssClass = "btn   btn-default";
                hl_prev.NavigateUrl = "msg_detail.aspx?tabid=" + _tabid + "&itemid=" + minitemid + "&msgcatid=" + _msgcatid;
            }
            else
            {
                 hl_prev.NavigateUrl = "#";
                hl_prev.CssClass = "btn   btn-default";
                hl_prev.Enabled=false;

            }

           

            
        }

      
    }
}
