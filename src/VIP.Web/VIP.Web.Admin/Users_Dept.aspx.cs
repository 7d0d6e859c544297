/*
 * Admin page for the users_dept table: it adds a department with a sort order, deletes departments
 * picked on the client, and saves edited sort orders from the grid. Add and delete redirect back
 * to the same URL so the page reloads with fresh data.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Vote.Admin
{
    public class Users_Dept : System.Web.UI.Page
    {
        protected LinkButton lb_delete;
        protected LinkButton lb_update_order;
        protected TextBox txt_catname;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txt_orderid;
        protected Button btn_add;
        protected GridView GridView1;
        protected SqlDataSource SqlDataSource1;

        string sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected void btn_add_Click(object sender, EventArgs e)
        {
            int orderid;
            // If the order box is empty or not an integer, TryParse leaves orderid at 0.
            int.TryParse(txt_orderid.Text, out orderid);
            // Doubling single quotes keeps the name inside the SQL literal, and the N prefix
            // stores it as Unicode text.
            sql = " insert into users_dept (catname,orderid) values(N'" + txt_catname.Text.Replace("'", "''") + "'," + orderid.ToString() + ") ";
            DBHelper.Instance.ExeNonquery(sql);

            Response.Redirect(Request.Url.PathAndQuery);
        }
        protected void lb_delete_Click(object sender, EventArgs e)
        {
            // hf_ids is a comma-separated id list posted from the client. SafeIds turns it into
            // "-1" when it holds no integers, so the IN list is never empty.
            string ids = SafeIds(Request["hf_ids"]);
            sql = " delete from users_dept where id in (" + ids + ")";

            DBHelper.Instance.ExeNonquery(sql);

            Response.Redirect(Request.Url.PathAndQuery);
        }
        protected void lb_update_order_Click(object sender, EventArgs e)
        {
            sql = "";
            string id = "";
            string ord = "";
            // Builds one batch of UPDATE statements. A row whose id or order text is not an
            // integer is skipped and keeps its old value.
            foreach (GridViewRow g in GridView1.Rows)
            {
                id = ((HiddenField)g.FindControl("hf_id")).Value;
                ord = ((TextBox)g.FindControl("txt_orderid")).Text;
                int idValue;
                int ordValue;
                if (int.TryParse(ord, out ordValue) && int.TryParse(id, out idValue))
                {
                    sql += " update users_dept set orderid=" + ordValue.ToString() + " where id=" + idValue.ToString() + "; ";
                }
            }
            // If no row parsed, nothing is sent and no message is shown.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
                Helper.ResultRefresh(this, "更新成功");
            }
        }

        /// <summary>
        /// Keeps only the integer parts. For example, " 3, x,7" becomes "3,7", and the result is
        /// "-1" when none parse.
        /// </summary>
        private static string SafeIds(string ids)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (string.IsNullOrEmpty(ids)) return "-1";
            foreach (string s in ids.Split(','))
            {
                int n;
                if (int.TryParse(s.Trim(), out n))
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(n);
                }
            }
            return sb.Length > 0 ? sb.ToString() : "-1";
        }
    }
}
