/*
 * Lists the documents of one module under one tree node a page at a time, along with the child
 * pages of type pagedoc beneath that node. InitData binds both repeaters. The document query
 * numbers rows newest first and is handed to Helper.PrepareSql for the current page. A separate
 * count with the same filters drives the pager text. rpt_list_ItemDataBound then sets each row's
 * icon, size and panel visibility.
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
    public class Pagedoc : ModuleControl
    {
        protected Repeater rpt_subfolder;
        protected Repeater rpt_list;
        protected Label lbl_pagesize;
        protected HiddenField hf_pagesize;

        /// <summary>
        /// 当前模块Id
        /// </summary>
        public int module = 0;
        /// <summary>
        /// needaudit drives the audit panel in every row, and InitData does not set it, so it has
        /// to be assigned before binding for that panel to show.
        /// </summary>
        public bool needaudit = false;
        public bool ispublic = true;
        public bool canviewall = false;
        public int uid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void InitData(int _moduleid, string treeid, bool canedit)
        {
            int tid;
            treeid = int.TryParse(treeid, out tid) ? tid.ToString() : "0";
            uid = UserHelper.GetUserId;
            module = _moduleid;
            int currentpage = 1;
            int recordCount=0;
            // currentpage defaults to 1; a value that is present but not an integer makes
            // int.Parse throw.
            if (Request.QueryString["currentpage"] != null)
            {
                currentpage = int.Parse(Request.QueryString["currentpage"]);
            }

            string cmd = "";
            DataSet ds_subfolder = DBHelper.Instance.ExeDataSet(" select * from portal_pages where parentid=" + treeid + " and types='pagedoc'");
            rpt_subfolder.DataSource = ds_subfolder;
            rpt_subfolder.DataBind();

            // row_number over id desc numbers the rows newest first as rowindex. PrepareSql
            // receives this query along with the page number and the page size from hf_pagesize.
            cmd = " select guid, ispass,murl, filename,ext,size,username,createdate,id, row_number() over (order by id desc) as rowindex from portal_pagedoc where treeid=" + treeid + " and mid=" + _moduleid + " and isdelete=0  ";
            cmd = Helper.PrepareSql(cmd, currentpage, int.Parse(hf_pagesize.Value), ref recordCount);
            var ds = DBHelper.Instance.ExeDataSet(cmd);
               //统计分页
            int total = int.Parse(DBHelper.Instance.ExeScalar(" select count(*)  from portal_pagedoc where treeid=" + treeid + " and mid=" + _moduleid + " and isdelete=0  ").ToString());
            // total comes from its own count(*) with the same filters. The pager's base URL
            // carries the normalized treeid and the encoded types, node and tabid values, and it
            // ends in & so another parameter can follow.
            lbl_pagesize.Text = Helper.Pagination(total, int.Parse(hf_pagesize.Value), currentpage, "?treeid=" + treeid + "&types=" + HttpUtility.UrlEncode(Request.QueryString["types"]) + "&node=" + HttpUtility.UrlEncode(Request.QueryString["node"]) + "&tabid=" + HttpUtility.UrlEncode(Request.QueryString["tabid"]) + "&");

            rpt_list.DataSource = ds;
            rpt_list.DataBind();
        }
        /// <summary>
        /// 获取文件名字
        /// </summary>
        public string RemoveExt(object i)
        {
            string s = i.ToString();
            // Strips any path up to the last backslash and the extension after the last dot. In
            // "C:\docs\report.pdf" those fall at 7 and 14, giving Substring(8, 6) = "report"; with
            // no backslash the start is 0.
            if (s.Contains("."))
                return s.Substring(s.LastIndexOf(@"\") + 1, s.LastIndexOf(".") -
                    s.LastIndexOf(@"\") - 1);
            else return s;
        }

        protected void rpt_list_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Header, footer and separator items carry no data row, so only item and alternating
            // rows are filled.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                var drv = e.Item.DataItem as DataRowView;

                System.Web.UI.WebControls.Image imgurl = (Image)e.Item.FindControl("imgurl");
                // A dot is prefixed to the stored extension, so "pdf" is looked up as ".pdf", and
                // the returned path is appended to ~/images.
                imgurl.ImageUrl = "~/images" + FileIcon.GetIcon("." + drv["ext"].ToString());
                Label lblSize = (Label)e.Item.FindControl("lblSize");
                lblSize.Text = drv["size"].ToString();
                Panel pnl_edit = e.Item.FindControl("pnl_edit") as Panel;
                Panel pnl_audit = e.Item.FindControl("pnl_audit") as Panel;
                if (PortalHelper.iseditmode)
                {
                    pnl_edit.Visible = true;
                }
                else
                {
                    pnl_edit.Visible = false;
                }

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
