/*
 * Lists surveys in a grid and inserts two cells into each data row at positions 3 and 4: a status
 * cell and an action-links cell. Matching header cells are inserted so the columns line up. The
 * status compares the row's begin and end times with the current server time. The links always
 * include the vote page, and they add a results page only when ispublicresult is "1".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Voting.Admin
{
    public partial class surverylist : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                TableHeaderCell cell = new TableHeaderCell();
                cell.Text = "状态";
                // Header cells go in at the same indexes as the data cells below; changing one set
                // without the other shifts the columns.
                e.Row.Cells.AddAt(3, cell);
                TableHeaderCell cell2 = new TableHeaderCell();
                cell2.Text = "操作";
                e.Row.Cells.AddAt(4, cell2);
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridViewRow gr = e.Row;
                DataRowView drv = e.Row.DataItem as DataRowView;
                string ispublicresult = drv["ispublicresult"].ToString();
                string id = drv["id"].ToString();
                // Both times must parse as dates; an empty or malformed value throws here.
                DateTime begintime = DateTime.Parse(drv["begintime"].ToString());
                DateTime endtime = DateTime.Parse(drv["endtime"].ToString());
                TableCell cell = new TableCell();
                cell.Text = FormatStatus(begintime, endtime);
                e.Row.Cells.AddAt(3, cell);
                TableCell cell2 = new TableCell();
                cell2.Text = GetOp(id, ispublicresult);
                e.Row.Cells.AddAt(4, cell2);


            }
        }
        /// <summary>
        /// Ended is tested first, so a survey whose end falls before its start counts as ended; a
        /// survey is running when start &lt;= now &lt;= end.
        /// </summary>
        public string FormatStatus(DateTime b, DateTime e)
        {
            if (e < DateTime.Now)
            {
                return "<img src=images/finished.gif>已结束";
            }
            else if (b > DateTime.Now)
            {
                return "<img src=images/waiting.jpg>未开始";
            }
            else
                return "<img src=images/going.gif>进行中";
        }
        /// <summary>
        /// For example, id 7 with ispubresult "1" yields a link to pages.aspx?activeid=7 followed
        /// by one to voteresult.aspx?activeid=7.
        /// </summary>
        public string GetOp(string id, string ispubresult)
        {
            string links = "";
            links += "<a href='pages.aspx?activeid=" + id + "' target=_blank>投票</a> ";
            if (ispubresult == "1")
            {
                links += "<a href='voteresult.aspx?activeid=" + id + "' target=_blank  >结果</a>";
            }
            return links;
        }
    }
}
