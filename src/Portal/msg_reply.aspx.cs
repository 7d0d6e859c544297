/*
 * Lets a message admin post a reply to the message named by the itemid query value, either alone
 * or together with approving that message. Both handlers insert a reply row whose pid is that
 * itemid and raise the parent's reply counter in the same command batch. The second handler then
 * sets ispass=1 on the parent in a separate command.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Dotnet.Controls;
using System.Data.SqlClient;
using Portal.BLL;
using Portal.Code;
namespace portal.portal
{
    public class Msg_Reply : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlEdit HtmlEdit1;
        protected Button btnReplyAndPass;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnReply_Click(object sender, EventArgs e)
        {
            // Non-admins get a message and nothing is written.
            if (!PortalHelper.ismsgadmin)
            {
                Helper.Result(this, "无权操作");
                return;
            }
            string contents = HtmlEdit1.Text;
            string itemid = Request.QueryString["itemid"];
            SqlParameter[] paras ={
                new SqlParameter("@contents",contents),
                new SqlParameter("@itemid",itemid),
                new SqlParameter("@username",UserHelper.GetUserName)
                                  };
            // The reply date is inlined as DateTime.Now text in the server's current culture
            // format. Contents, itemid and user name go in as parameters, and the parent's reply
            // counter rises by one per reply.
            DBHelper.Instance.ExeNonquery(" insert into portal_messages (pid,username,replydate,contents) values(@itemid,@username,'" + System.DateTime.Now.ToString() + "',@contents );  update portal_messages set reply=reply+1 where itemid=@itemid",paras);
            Helper.Result(this, "操作成功");
        }

        protected void btnReplyAndPass_Click(object sender, EventArgs e)
        {
            if (!PortalHelper.ismsgadmin)
            {
                Helper.Result(this, "无权操作");
                return;
            }
            string contents = HtmlEdit1.Text;
            string itemid = Request.QueryString["itemid"];
            SqlParameter[] paras ={
                new SqlParameter("@contents",contents),
                new SqlParameter("@itemid",itemid),
                new SqlParameter("@username",UserHelper.GetUserName)
                                  };
            DBHelper.Instance.ExeNonquery(" insert into portal_messages (pid,username,replydate,contents) values(@itemid,@username,'" + System.DateTime.Now.ToString() + "', @contents ); update portal_messages set reply=reply+1 where itemid=@itemid", paras);
            SqlParameter[] paras_pass ={
                new SqlParameter("@itemid",itemid)
                                  };
            // Runs as its own command after the insert, so if it fails the reply is already
            // stored.
            DBHelper.Instance.ExeNonquery(" update portal_messages set ispass=1 where itemid=@itemid", paras_pass);
            Helper.Result(this, "操作成功");
        }
    }
}
