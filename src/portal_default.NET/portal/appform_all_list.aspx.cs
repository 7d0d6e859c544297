/*
 * An admin grid of entries from survery_lists, filled by a SqlDataSource. The buttons apply bulk
 * updates to the ids posted in the hf_ids hidden field as a comma-separated list. The updates are
 * a soft delete (isdelete=1), setting isfull to 1 or 0, or setting isfull from the clicked
 * button's CommandArgument. ToIdList turns that list into integers before it is put into SQL. Row
 * binding turns the process and audit codes into text, and auditstatus builds coloured HTML for
 * the markup.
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

namespace Portal.Portal
{
    public partial class appform_all_list : Basepage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Returns HTML only when sb is "1" and i is "1", "-1" or "0". For example ("-1", "1")
        /// gives the red reject label, and any other pair gives "--".
        /// </summary>
        public string auditstatus(object i, object sb)
        {
            if (sb.ToString() == "1")
            {
                if (i.ToString() == "1")
                    return "<font color=green>同意</font>";
                if (i.ToString() == "-1")
                    return "<font color=red>拒绝</font>";
                if (i.ToString() == "0")
                    return "<font color=black>处理中</font>";
            }
            return "--";
        }

        /// <summary>
        /// The clicked button's CommandArgument becomes the isfull value. One leading and one
        /// trailing comma are stripped, so ",3,5," becomes "3,5". A list that ends up empty updates
        /// nothing. A missing hf_ids throws at StartsWith.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            string auditstatus = ((Button)sender).CommandArgument;

            string ids = this.Request["hf_ids"];

            if (ids.StartsWith(","))
            {
                ids = ids.Substring(1, ids.Length - 1);

            }
            if (ids.EndsWith(","))
            {
                ids = ids.Substring(0, ids.Length - 1);
            }

            if (ids == "")
            {

            }
            else
            {
                string sql = " update survery_lists set isfull=" + auditstatus + " where id in(" + ToIdList(ids) + ")";
                DBHelper.Instance.ExeNonquery(sql);
            }
        }

        protected void Button3_Click(object sender, EventArgs e)
        {

        }

        protected void btn_del_Click(object sender, EventArgs e)
        {
            string ids = this.Request["hf_ids"];
            // Only the exact empty string skips the update. A null goes on to ToIdList.
            if (ids == "")
            {
            }
            else
            {

                string sql = "  update survery_lists set isdelete=1   where id in (" + ToIdList(ids) + ")  ";  
                DBHelper.Instance.ExeNonquery(sql);
                // DataBind re-runs the data source, so the grid shows the updated rows before the
                // result message.
                this.GridView1.DataBind();
                Helper.Result(this, "操作成功");
            }
        }


        protected void btn_isfull_Click(object sender, EventArgs e)
        {
            isfull("1"); 
        }
        protected void btn_isnotfull_Click(object sender, EventArgs e)
        {
            isfull("0"); 
        }
        /// <summary>
        /// Shared by the two isfull buttons. Each caller fixes the flag as "1" or "0", so only
        /// those literals are concatenated into the SQL.
        /// </summary>
        public void isfull(string isfull)
        { 
            string ids = this.Request["hf_ids"];
            if (ids == "")
            {
            }
            else
            {

                string sql = "  update survery_lists set isfull=" + isfull + "  where id in (" + ToIdList(ids) + ")  ";  
                DBHelper.Instance.ExeNonquery(sql);
                this.GridView1.DataBind();
                Helper.Result(this, "操作成功");
            }
        }

        /// <summary>
        /// Splits on commas, drops empty entries, then trims and reparses each part. For example
        /// "3, 5,,7" becomes "3,5,7". Any non-integer part throws FormatException before SQL is
        /// built, and null gives "".
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (ids == null)
                return "";
            string[] parts = ids.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int n = 0; n < parts.Length; n++)
            {
                parts[n] = int.Parse(parts[n].Trim()).ToString();
            }
            return string.Join(",", parts);
        }


        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows have a DataItem with the process and auditstatus columns.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DataRowView dv = (DataRowView)e.Row.DataItem;

                Label lbl_process = e.Row.FindControl("lbl_process") as Label;
                Label lbl_auditstatus = e.Row.FindControl("lbl_auditstatus") as Label;
                string process = dv["process"].ToString();
                string auditstatus = dv["auditstatus"].ToString();
                lbl_process.Text = AppformStatus.GetProcess(process);
                lbl_auditstatus.Text = AppformStatus.GetAudit(auditstatus);
                  
            }
        }
    }
}
