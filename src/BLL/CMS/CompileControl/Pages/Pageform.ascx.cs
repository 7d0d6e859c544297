/*
 * Lists the form entries of one module under one tree node a page at a time, choosing which
 * entries the current user may see. InitData reads the node's needaudit and ispublic flags and
 * picks a query from them and canviewall. It pages that query through Helper.PrepareSql, builds
 * the pager from the record count and sets cedit before binding. rpt_list_ItemDataBound then reads
 * cedit and needaudit to show each row's edit, image and audit panels.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using Portal.BLL;

namespace Portal.Modules
{
    public class Pageform : ModuleControl
    {
        protected Repeater rpt_list;
        protected Label lbl_pagesize;
        protected HiddenField hf_pagesize;

        /// <summary>
        /// 当前模块Id
        /// </summary>
        public int module = 0;
        /// <summary>
        /// cedit is read by rpt_list_ItemDataBound, so it must hold its final value before rpt_list
        /// is bound.
        /// </summary>
        public bool cedit = false;
        public bool needaudit = false;
        public bool ispublic = true;
        public bool canviewall = false;
        public int uid = 0;
        public string _tabid = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Overwrites the "0" default; with no tabid in the query string it becomes null.
            _tabid = Request.QueryString["tabid"];
        }
      
        public void InitData(int _moduleid, string treeid, bool canedit)
        {
            int tid;
            treeid = int.TryParse(treeid, out tid) ? tid.ToString() : "0";
            uid = UserHelper.GetUserId;
            module = _moduleid;
            int currentpage = 1;
            int recordCount=0;
            if (Request.QueryString["currentpage"] != null)
            {
                currentpage = int.Parse(Request.QueryString["currentpage"]);
            }

            string cmd = "";
            // Assumes a portal_pages row with this id exists; with none, Rows[0] throws.
            DataSet treeinfo = DBHelper.Instance.ExeDataSet("    select needaudit, ispublic from portal_pages where id=" + treeid);
            needaudit = treeinfo.Tables[0].Rows[0]["needaudit"].ToString() == "1";
            ispublic = treeinfo.Tables[0].Rows[0]["ispublic"].ToString() == "1";
            DataSet ds;
            // canviewall is read but not assigned here, so a caller wanting the unrestricted lists
            // must set it before calling InitData.
            if (needaudit)
            {
                if (canviewall)
                {

                    cmd = " select ispass, intro, titleimg,id,username,title,treeid,mid,uid, row_number() over (order by id desc) as rowindex from portal_pageform where treeid=" + treeid + " and mid=" + _moduleid + " and isdelete=0  ";
                }

                else
                {
                    if (ispublic)
                    {
                        cmd = "   select ispass, intro, titleimg,id,username,title,treeid,mid,uid, row_number() over (order by id desc) as rowindex  from portal_pageform where treeid=" + treeid + " and mid=" + _moduleid + " and isdelete=0  ";
                        // Without view-all rights on a public audited node, a user with uid 5 sees
                        // three kinds of entries: passed entries that belong to others, all of
                        // their own entries whether passed or not, and entries named in an audit
                        // log row for this node with toid 5.
                        cmd += "   and   ((ispass=1 and uid<>" + uid + ")  or (uid=" + uid + ")  or  (id in ( select distinct itemid   from portal_page_audit_log where treeid=" + treeid + " and toid=" + uid + " ) )) ";
                    }
                    else
                    {
                        cmd = "   select ispass, intro, titleimg,id,username,title,treeid,mid,uid, row_number() over (order by id desc) as rowindex  from portal_pageform where treeid=" + treeid + " and mid=" + _moduleid + " and isdelete=0  ";
                        // A non-public audited node drops other users' passed entries, leaving the
                        // user's own entries and those sent to them in the audit log.
                        cmd += "   and   ((uid=" + uid + ")  or (uid=" + uid + ")  or  (id in ( select distinct itemid   from portal_page_audit_log where treeid=" + treeid + " and toid=" + uid + " ) )) ";
                    }
                }
            }
            else
            {
                if (canviewall)
                {

                    cmd = "  select ispass, intro, titleimg,id,username,title,treeid,mid,uid, row_number() over (order by id desc) as rowindex  from portal_pageform  where treeid=" + treeid + " and mid=" + _moduleid + " and isdelete=0  ";
                }
                else
                {

                    // Without auditing, a public node shows every entry and a non-public one only
                    // the user's own.
                    if (ispublic)
                    {
                        cmd = "  select ispass, intro, titleimg,id,username,title,treeid,mid,uid, row_number() over (order by id desc) as rowindex  from portal_pageform  where treeid=" + treeid + " and mid=" + _moduleid + " and isdelete=0  ";
                    }
                    else
                    {
                        cmd = " select ispass, intro, titleimg,id,username,title,treeid,mid,uid, row_number() over (order by id desc) as rowindex  from portal_pageform  where treeid=" + treeid + " and mid=" + _moduleid + " and isdelete=0 and uid=" + uid + "";
                    }
                }
            }
            // recordCount goes to PrepareSql by ref and is then passed to Helper.Pagination as the
            // total for the pager.
            cmd = Helper.PrepareSql(cmd, currentpage, int.Parse(hf_pagesize.Value), ref recordCount);
            ds = DBHelper.Instance.ExeDataSet(cmd);
               //统计分页
            lbl_pagesize.Text = Helper.Pagination(recordCount, int.Parse(hf_pagesize.Value), currentpage, "?treeid=" + treeid + "&types=" + HttpUtility.UrlEncode(Request.QueryString["types"]) + "&node=" + HttpUtility.UrlEncode(Request.QueryString["node"]) + "&tabid=" + HttpUtility.UrlEncode(Request.QueryString["tabid"]) + "&");

            // Edit controls need both edit mode and the canedit argument; outside edit mode cedit
            // is reset to false even when canedit is true.
            if (PortalHelper.iseditmode)
            {
               cedit = canedit;
            }
            else
            {
                cedit = false;
            }
            rpt_list.DataSource = ds;
            rpt_list.DataBind();
        }

        protected void rpt_list_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {

                Panel pn = e.Item.FindControl("pn") as Panel;
                Panel pnl_img = e.Item.FindControl("pnl_img") as Panel;
                Panel pnl_audit = e.Item.FindControl("pnl_audit") as Panel;
              
                DataRowView dr = (DataRowView)e.Item.DataItem;
                // DBNull converts to an empty string, so a null titleimg hides the image panel
                // just as an empty one does.
                if (dr["titleimg"].ToString() == "")
                {
                    pnl_img.Visible = false;
                }
                else
                {
                    pnl_img.Visible = true;
                }

                if (cedit)
                {
                    pn.Visible = true;
                }
                else
                {
                    pn.Visible = false;
                }

           
                // needaudit here is the flag InitData just read from the node's row.
                if (needaudit)
                {
                    pnl_audit.Visible = true;
                }
                else
                {
                    pnl_audit.Visible = false;
                }
            }
            
        }
    }
}
