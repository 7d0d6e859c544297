/*
 * Browses the document folder tree one level at a time. Each request reads treeid from the query
 * string, lists that node's child folders in the data list and builds a breadcrumb of links from
 * the node's stored path. The action panel is shown only when a treeid was supplied.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Portal.Admin
{
    public partial class Module_Mgr_Page_Folder : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the raw query value first, then is reset to "0" by BindFold when that value is
        /// missing or not an integer.
        /// </summary>
        public string treeid = "0";
        public string tabid = "0";
        /// <summary>
        /// Set by BindFold from the first child row's moduleid.
        /// </summary>
        public string mid = "0";
        public string foldername = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Both values are null when absent from the query string.
            treeid = Request.QueryString["treeid"];
            foldername = Request.QueryString["foldername"];

            if (treeid == null)
            {
                pnl_action.Visible = false;
            }
            else
            {
                pnl_action.Visible = true;
            }
            // Runs on every request, postbacks included, so the list and breadcrumb are rebuilt
            // each time.
            this.BindFold();





        }

        public void BindFold()
        {
            string url = Request.Url.PathAndQuery;
            string tabidstr = Request.QueryString["tabid"];
            int parsedTreeid;
            // Only text that int.TryParse accepts is kept for the SQL below; anything else becomes
            // "0", which lists the top-level folders.
            if (treeid == null || !int.TryParse(treeid, out parsedTreeid))
            {
                treeid = "0";

            }
            // The two statements return Tables[0] with the children of treeid and Tables[1] with
            // the current node's path.
            string sql = " select portal_tabs.tabid , moduleid, tabname, pagename as foldername, parentid as pid, id as treeid from portal_tabs inner join portal_pages on portal_tabs.tabid=portal_pages.tabid where types='pagedoc' and parentid=" + treeid;
            sql += "  select path from portal_pages where id=" + treeid;

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            // The message and early return happen for any node without child folders, not only
            // when no document node exists at all.
            if (ds.Tables[0].Rows.Count > 0)
            {
                mid = ds.Tables[0].Rows[0]["moduleid"].ToString();
            }
            else
            {
                Helper.Result(this, "请先在前台添加一个文档节点");
                return;
            }

            dl_topcategory.DataSource = ds;
            dl_topcategory.DataBind();

            // The root has no breadcrumb.
            if (treeid == "0")
            {
                lbl_currentpath.Text = "";
                return;


            }


            // The node row is assumed to exist; an unknown id makes Rows[0] throw.
            string path = ds.Tables[1].Rows[0]["path"].ToString();

            path = path.Replace(".", ",");

            // Given a path of ids separated and bracketed by dots, such as ".3.8.", this yields
            // "-1,3,8,-1"; the -1 entries keep both ends of the IN list valid.
            string sqlpath = "-1" + path + "-1";
            string output = "";
            // The breadcrumb follows ascending id order, not the order in which ids appear in the
            // path.
            DataSet pagedt = DBHelper.Instance.ExeDataSet(" select id,pagename,types,tabid  from portal_pages where id in (" + sqlpath + ") order by id asc ");
            int count = pagedt.Tables[0].Rows.Count;
            for (int i = 0; i < count; i++)
            {
                DataRow dr = pagedt.Tables[0].Rows[i];
                // Page names are HTML-encoded. The id and tabid values are written into the link
                // as read from the database.
                output += " &nbsp;>&nbsp;  <a href=Module_Mgr_Page_Folder.aspx?treeid=" + dr["id"].ToString() + "&tabid=" + dr["tabid"] + ">" + HttpUtility.HtmlEncode(dr["pagename"].ToString()) + "</a>    ";
            }

            lbl_currentpath.Text = output;


        }


    }
}
