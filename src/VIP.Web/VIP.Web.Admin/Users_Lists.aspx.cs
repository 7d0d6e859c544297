/*
 * Lists users with a department filter and deletes users whose ids are posted in hf_ids. On first
 * load the department drop-down is filled from users_dept, sorted by orderid and then by name.
 * After a delete the repeater is rebound so removed users disappear without a redirect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Vote.Admin
{
    public class Users_Lists : System.Web.UI.Page
    {
        protected LinkButton btn_del;
        protected DropDownList ddl_dept;
        protected Repeater rpt_userlists;
        protected SqlDataSource SqlDataSource1;

        public string _sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // The department name serves as both the displayed text and the value.
                DataSet ds = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc, catname asc ");
                ddl_dept.DataSource = ds;
                ddl_dept.DataTextField = "catname";
                ddl_dept.DataValueField = "catname";
                ddl_dept.DataBind();
            }
        }

        protected void btn_del_Click(object sender, EventArgs e)
        {
            string sql = "";
            // 删除用户
            string ids = SafeIds(Request["hf_ids"]);
            if (ids == "") return;
            sql += " delete from users_users   where uid in ("+ids+")  ";

            
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);

                rpt_userlists.DataBind();

                Helper.Result(this, "操作成功");
            }


        }

        /// <summary>
        /// Keeps only the comma-separated parts that parse as integers. For example, "4,,x, 9"
        /// becomes "4,9", and the result is "" when none parse.
        /// </summary>
        private static string SafeIds(string ids)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (string.IsNullOrEmpty(ids)) return "";
            foreach (string s in ids.Split(','))
            {
                int n;
                if (int.TryParse(s.Trim(), out n))
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(n);
                }
            }
            return sb.ToString();
        }
    }
}
