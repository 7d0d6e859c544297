/*
 * Lists the approval items addressed to the current user. At each PreRender, Bind queries
 * v_pagevote for items whose audit log entries have the user as toid. With s=isprocess it lists
 * entries already handled. Otherwise it lists pending entries, leaving out deleted items and items
 * with auditstatus -1. Results are bound to the list view, and a label shows the total row count.
 * Item binding turns the process and auditstatus codes into display text through AppformStatus.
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
using System.Data.Common; 
using Portal.UserControls;
namespace Portal.Portal.audit
{
    public partial class waitaudit : Basepage
    {
        
        /// <summary>
        /// Records which of the two modes the last Bind used.
        /// </summary>
        bool _isprocess = false;
        bool _isfull = false;
        string sql = "";

        int uid = 0; 
        /// <summary>
        /// Binding here runs after any postback event handler, so the list reflects the user id
        /// read just before and any new pager settings.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            this.Bind();
        }
        public void Bind()
        {
            // This local shadows the field of the same name; only the local is used for the query.
            string sql = "";

            if (Request.QueryString["s"] == "isprocess")
            {
                _isprocess = true;
                sql = @"   
SELECT   *  from  v_pagevote where 
( id in 
( select itemid from Portal_page_audit_log where   toid=" + uid + @" and isprocess=1  ))    order by createdate desc  ";


            }
            else
            {
                _isprocess = false;
                sql = @"   
select * from  v_pagevote where 
( id in 
( select itemid from portal_page_audit_log where   toid=" + uid + @" and isprocess=0  ))  and ( isdelete=0 )  and (auditstatus<>-1) order by createdate desc  ";
            }
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
           
            // This counts every matching row in the DataSet, not only the rows on the current
            // pager page.
            lbl_total.Text = ds.Tables[0].Rows.Count.ToString();

            lv_lists.DataSource = ds;
            lv_lists.DataBind();
        }

        protected void btn_del_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// SetPageProperties is called with databind false, and the new start row and page size
        /// take effect on the explicit rebind that follows.
        /// </summary>
        protected void lv_lists_PagePropertiesChanging(object sender, PagePropertiesChangingEventArgs e)
        {
            this.DataPager1.SetPageProperties(e.StartRowIndex, e.MaximumRows, false);
            Bind();
        }
        /// <summary>
        /// Header, empty and separator items are skipped; only data rows carry the process and
        /// auditstatus columns.
        /// </summary>
        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {
                ListViewDataItem dv = (ListViewDataItem)e.Item;
                DataRowView v = (System.Data.DataRowView)dv.DataItem;
                Label lbl_process = e.Item.FindControl("lbl_process") as Label;
                Label lbl_auditstatus = e.Item.FindControl("lbl_auditstatus") as Label;

                string process = v.Row["process"].ToString();
                string auditstatus = v["auditstatus"].ToString();
                lbl_process.Text = AppformStatus.GetProcess(process);
                lbl_auditstatus.Text = AppformStatus.GetAudit(auditstatus);

                Button btn_del = e.Item.FindControl("btn_del") as Button;
            }
        }
    }
}
