/*
 * Admin page for reviewing messages. Visitors who are not message admins get a message and are
 * sent to the default page; admins see the category list and a ListView fed by SqlDataSource1. The
 * delete and pass buttons take a comma-separated id list from the posted hf_ids value and reduce
 * it to integers. They then update the matching portal_messages rows, refresh the message list
 * through MessageHelper and rebind the ListView.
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
    public class Msg_Mgr : Basepage
    {
        protected Label lbl_pagetitle;
        protected System.Web.UI.WebControls.Repeater rpt_msg_nav;
        public string _tabid = "0";
       

        public bool ismsgadmin = false;
        public bool needaudit = false;


        protected CheckBox cb_needreply;
        protected CheckBox cb_needaudit;
        protected Button btnDel;
        protected Button btnPass;
        protected ListView lv_audit;
        protected DataPager DataPager1;
        protected SqlDataSource SqlDataSource1;
     

        protected void Page_PreRender(object sender, EventArgs e)
        {

            _tabid = Request.QueryString["tabid"];

            ismsgadmin = PortalHelper.ismsgadmin;
            if (!ismsgadmin)
            {
                Helper.Result(this, "无权操作", "../default.aspx");
                return;
            }
            
            DataSet ds;
            ds = TabHelper.GetAllModules();
            DataView dv = new DataView(ds.Tables[0]);
            dv.RowFilter = "tabid=" + _tabid;
            // Requires a module row for tabid. Unlike the detail page there is no empty fallback,
            // so with no match dv[0] throws.
            lbl_pagetitle.Text = dv[0]["modulename"].ToString();
           
            if (!Page.IsPostBack)
            {

                // 绑定所有留言分类
                rpt_msg_nav.DataSource = MessageHelper.GetMsgCategory();
                rpt_msg_nav.DataBind();
            }
           

           
        }


        //生成状态
        public string getstatus(object needstatus,object ispass)
        {


            // Returns the red marker image only when the status flag is "1" and ispass is "0".
            // Every other combination, including flag "1" with ispass "1", gives an empty string.
            if (needstatus.ToString() == "1")
            {
                if (ispass.ToString() == "0")
                {
                    return "<img src=../images/red.gif>";
                }
                
            }

            return "";
        }

        // 只保留逗号分隔的整数编号
        private static string SafeIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids))
            {
                return "";
            }
            // Each comma-separated piece is trimmed and kept only if it parses as an int, then
            // rewritten from the parsed value; e.g. " 3, x,07" becomes "3,7". If nothing parses
            // the result is empty, and the click handlers return without running an update.
            System.Collections.Generic.List<string> parts = new System.Collections.Generic.List<string>();
            foreach (string part in ids.Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    parts.Add(id.ToString());
                }
            }
            return string.Join(",", parts.ToArray());
        }


        protected void btnDel_Click(object sender, EventArgs e)
        {
            // Click handlers run before Page_PreRender, so the admin check there cannot stop this
            // update; it is repeated here.
            if (!PortalHelper.ismsgadmin)
            {
                return;
            }
            string sql = "";
            string ids = SafeIdList(Request["hf_ids"]);
            if (ids == "")
            {
                return;
            }
            // Deleting only sets isdeleted=1; the rows stay in the table.
            sql  += " update   portal_messages  set isdeleted=1  where itemid in (" + ids + ")  ";
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
                MessageHelper.RefreshMsgList("0");
                lv_audit.DataBind();
            }
        }

        protected void btnPass_Click(object sender, EventArgs e)
        {
            if (!PortalHelper.ismsgadmin)
            {
                return;
            }
            string sql="";
            string ids = SafeIdList(Request["hf_ids"]);
            if (ids == "")
            {
                return;
            }
            // Approving sets ispass=1 on every listed row, which makes them visible to non-admins
            // in audited categories on the detail page.
            sql = sql + " update   portal_messages  set ispass=1  where itemid in (" + ids + ")  ";
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
                MessageHelper.RefreshMsgList("0");
                lv_audit.DataBind();
            }
        }
    }
}
