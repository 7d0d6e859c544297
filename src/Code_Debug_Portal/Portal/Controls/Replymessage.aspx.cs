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
            string text = this.txt_contents.Text;
            string str2 = base.Request.QueryString["itemid"];
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@contents", text), new SqlParameter("@pid", str2), new SqlParameter("@username", this.username ?? string.Empty) };
            DBHelper.Instance.ExeNonquery(" insert into portal_messages (pid,username,replydate,contents) values(@pid,@username,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',@contents )", parameters);
            Helper.Result(this, "操作成功");
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            string text = this.txt_contents.Text;
            string str2 = base.Request.QueryString["itemid"];
            SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@contents", text ?? string.Empty), new SqlParameter("@pid", str2), new SqlParameter("@username", this.username ?? string.Empty) };
            DBHelper.Instance.ExeNonquery(" insert into portal_messages (pid,username,replydate,contents) values(@pid,@username,'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "',@contents)", parameters);
            DBHelper.Instance.ExeNonquery(" update portal_messages set ispass=1 where itemid=@itemid", new SqlParameter[] { new SqlParameter("@itemid", str2) });
            Helper.Result(this, "操作成功");
        }
    }
}
