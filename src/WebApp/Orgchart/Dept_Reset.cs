/*
 * Rebuilds the department list from user records. The button truncates users_dept and refills it,
 * in one batch, with each distinct Department value found in users_users, then reports the result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;

namespace Appform.Admin
{		
    public class Dept_Reset : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Button Button2;

        protected void Page_Load(object sender, System.EventArgs e)
        {

        }

        protected void Button1_Click(object sender, System.EventArgs e)
        {
            // The truncate runs first, so a department name that no user carries any more
            // disappears from the list.
            string sql = "\r\ntruncate table users_dept\r\ninsert into users_dept(catname)\r\nselect distinct Department from users_users \r\n";
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "操作成功");
        }
    }
}
