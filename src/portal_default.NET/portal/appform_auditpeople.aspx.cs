/*
 * The step where a submitter names approvers for an item. Page_Load parses treeid and id on every
 * request and throws if either is missing. On submit the name list is split, and one batch sets
 * process=1 on the item and reads the form definition's title. For each non-empty name,
 * SubmitAudit looks the user up and logs a pending entry from the current user to that user. It
 * then mails a link to the approval page if both mail switches allow it, and sets ispass=-2 in the
 * item's own table, found through v_portalpage.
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
    public partial class auditpeople : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            treeid = int.Parse(Request.QueryString["treeid"]);
            itemid = int.Parse(Request.QueryString["id"]);

        }

        public int itemid = 0;
        public int treeid = 0;


        protected void btnsubmit_Click(object sender, EventArgs e)
        {


            //以分号分隔的，名称组

            string usernames = this.txt_auditpeople.Text;

            // Comma, full-width comma and full-width semicolon all become ';', so "a，b；c" splits
            // into a, b and c.
            usernames = usernames.Replace(",", ";");
            usernames = usernames.Replace("，", ";");
            usernames = usernames.Replace("；", ";");

         
            // The update runs first in the batch, and ExeScalar returns the title read by the
            // select that follows.
            string voteTitle =DBHelper.Instance.ExeScalar(" update survery_lists set process=1 where id="+itemid+";  select title from survery_defineactive where treeid="+treeid).ToString();
            string[] usernameList = usernames.Split(new char[] {';'});
            foreach (string username in usernameList)
            {
                // Empty entries from doubled or trailing separators are skipped. Names are not
                // trimmed, so " b" is looked up with its leading space.
                if (username != "")
                {
                    SubmitAudit(username, voteTitle);
                }
                
            }
            Helper.ResultAjax(this, "操作成功");
        }








        /// <summary>
        /// An unknown name only shows a message and gets no log entry, mail or ispass change. Only
        /// the first matching row is used.
        /// </summary>
        public void SubmitAudit(string username,string voteTitle)
        {
            DataSet ds = DBHelper.Instance.ExeDataSet(" select * from users_users where username='" + username.Replace("'", "''") + "'");
            if (ds.Tables[0].Rows.Count == 0)
            {
                Helper.Result(this, "没用" + username + "用户");
            }
            else if (ds.Tables[0].Rows.Count > 0)
            {
                string uid = ((ds.Tables[0].Rows[0]["uid"]).ToString());
                string email = (ds.Tables[0].Rows[0]["email"]).ToString();
                string displayname = (ds.Tables[0].Rows[0]["displayname"]).ToString();
                // hf_uid holds the uid of the approver being processed and is the target id
                // written into the log.
                hf_uid.Value = (ds.Tables[0].Rows[0]["uid"]).ToString();



                //插入日志

                LogHelper.InsertLog(itemid.ToString(), treeid.ToString(), UserHelper.GetUserName, UserHelper.GetUserName + "提交了《"+voteTitle+"》申请，等待" + displayname + "审批，留言：" + this.txt_comm.Text, "提交审批", UserHelper.GetUserId.ToString(), hf_uid.Value);
                //发送到邮箱
                if (Helper.IsSendmail)
                {
                    // Mail goes out only when mailing is on in Helper and the checkbox is ticked.
                    if (this.cb_sendmail.Checked)
                    {
                        string title = "审批通知:" + UserHelper.GetUserName + " 请求审批ID为" + itemid + "的《" + voteTitle + "》申请";
                        string content2 = @"<div style='font-size:12px; font-family:微软雅黑'>要审批此表单，请单击" + PortalHelper.GetFullUrl("portal/appform_auditting.aspx?id=" + itemid + "&treeid=" + treeid) + " <br><br> 要查看我的审批列表，请单击 " + PortalHelper.GetFullUrl("portal/appform_waitingaudit.aspx") + "</div>"; 
                        Helper.Sendmail(email, title, content2);
                    }
                }

       // The item's table name is looked up again for each approver, and that table's row gets
       // ispass=-2.
       string tablename= DBHelper.Instance.ExeScalar(" select tablename from v_portalpage where id=" + itemid + " and treeid=" + treeid).ToString();

       DBHelper.Instance.ExeNonquery(" update "+tablename+" set ispass=-2 where id=" + itemid); 
            }
        }
    }
}
