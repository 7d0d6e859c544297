/*
 * Manages the users_roles table: it adds a role by name and deletes roles whose ids are posted in
 * hf_ids. Both actions redirect back to the same URL so the grid reloads.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Vote.Admin
{
    public class Users_Role : System.Web.UI.Page
    {
        protected LinkButton lb_delete;
        protected TextBox txt_catname;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected Button btn_add;
        protected GridView RoleList;
        protected SqlDataSource SqlDataSource1;

        string sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void lb_delete_Click(object sender, EventArgs e)
        {
            // SafeIds keeps only the integer ids, for example "2, 8,z" becomes "2,8", and returns
            // "" when none parse.
            string ids = SafeIds(Request["hf_ids"]);
            sql = " delete from users_roles where id in (" + ids + ")";
            DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect(Request.Url.PathAndQuery);
        }
        protected void btn_add_Click(object sender, EventArgs e)
        {
            // Quotes are doubled to keep the name inside the literal, and N stores it as Unicode.
            sql = " insert into users_roles (rolename) values(N'" + txt_catname.Text.Replace("'", "''") + "') ";
            DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect(Request.Url.PathAndQuery);
        }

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
