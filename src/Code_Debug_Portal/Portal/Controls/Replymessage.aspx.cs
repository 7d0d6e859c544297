/*
 * Adds a reply to a portal message. Both buttons insert a portal_messages row whose pid is the
 * itemid query value, stamped with the current username and local time, then pass a fixed message
 * to Helper.Result. Button2 also sets ispass to 1.
 */
namespace Zalvatro.Web.Portal
{
    using System;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class Replymessage : AdminWritePage
    {
        protected HtmlForm form1;
        protected Dotnet.Controls.HtmlEdit txt_contents;
        protected Button Button1;
        protected Button Button2;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string contents = this.txt_contents.Text;
            string itemid = base.Request.QueryString["itemid"];
            // A null username becomes an empty string. Contents is passed as read, while
            // Button2_Click also turns null contents into an empty string.
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@contents", contents), new SqlParameter("@pid", itemid), new SqlParameter("@username", this.username ?? string.Empty) };
            // replydate goes into the SQL text as local server time in yyyy-MM-dd HH:mm:ss form;
            // the other values go in as parameters.
            DBHelper.Instance.ExeNonquery(" insert into portal_messages (pid,username,replydate,contents) values(@pid,@username,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',@contents )", parameters);
            Helper.Result(this, "操作成功");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            string contents = this.txt_contents.Text;
            string itemid = base.Request.QueryString["itemid"];
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@contents", contents ?? string.Empty), new SqlParameter("@pid", itemid), new SqlParameter("@username", this.username ?? string.Empty) };
            DBHelper.Instance.ExeNonquery(" insert into portal_messages (pid,username,replydate,contents) values(@pid,@username,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',@contents)", parameters);
            // Runs after the insert. It marks with ispass=1 the row whose itemid equals the new
            // reply's pid.
            DBHelper.Instance.ExeNonquery(" update portal_messages set ispass=1 where itemid=@itemid", new SqlParameter[] { new SqlParameter("@itemid", itemid) });
            Helper.Result(this, "操作成功");
        }
    }
}
