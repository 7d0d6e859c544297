/*
 * The approval page for one item. On first load it finds the newest audit log entry addressed to
 * the current user for the item and tree. It keeps the requester's uid, email and the log id in
 * hidden fields, and disables both submit buttons if there is no entry or it is already processed.
 * On submit it marks the user's entries processed and writes a log line. It then either records
 * the final decision, closes the item on rejection, or redirects to appform_auditpeople to name
 * the next approver. It can also mail the requester.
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
using Portal.BLL;
using System.Text;//用于各种编码转换

namespace Portal.Portal.audit
{
    public partial class Audit : System.Web.UI.Page
    {
        /// <summary>
        /// Kept as strings of reparsed integers, so only digits reach the SQL. They stay "0" when
        /// absent.
        /// </summary>
        public string itemid = "0";
        public string treeid = "0";
        public int uid = 0;
        private string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;
            username = UserHelper.GetUserName;

            if (Request.QueryString["id"] != null)
{
    itemid = int.Parse(Request.QueryString["id"]).ToString();
}
            if(Request.QueryString["treeid"]!=null)
{
    treeid = int.Parse(Request.QueryString["treeid"]).ToString();
}
            if (!this.Page.IsPostBack)
            {
          
                string sql = "";
                string logid = "";
                string isprocess = "";


                 // Ordering by id descending makes Rows[0] the newest entry for this approver.
                 sql = " select   id,  isprocess ,fromid from Portal_page_audit_log where itemid=" + itemid + "   and treeid=" + treeid + " and  toid=" + uid + " order by id desc ";
                

                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                if (ds.Tables[0].Rows.Count > 0)
                {
                    hf_appuid.Value = ds.Tables[0].Rows[0]["fromid"].ToString();
                    hf_appemail.Value = DBHelper.Instance.ExeScalar(" select email from users_users where uid=" + (hf_appuid.Value)).ToString();
                    hf_logid.Value = logid = ds.Tables[0].Rows[0]["id"].ToString();
                    isprocess = (ds.Tables[0].Rows[0]["isprocess"]).ToString();
                }
                // logid stays empty when no entry is addressed to this user, so both buttons are
                // disabled.
                if (logid == "")
                {

                    this.btn_submit.Enabled = false;
                    this.btn_submit_2.Enabled = false;
                    Helper.Result(this, "您无权审批本假单");
                }
                else
                {
                    if (isprocess == "1")
                    {
                        this.btn_submit.Enabled = false;
                        this.btn_submit_2.Enabled = false;
                        Helper.Result(this, "您已经审批过此申请");
                    }
                }
            }
        }
         

        /// <summary>
        /// The hidden fields are set only on first load and read back here from the posted form. A
        /// missing radio selection stops with a message before any update.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {

            if (rbl_audit.SelectedIndex == -1)
            {
                Helper.Result(this, "请选择审批项");
                return;
            }

            bool isfinished = false; //标示，是否是最后一个
            //是否通过
            //1 同意
            //-1 不同意
            string ispass_str = rbl_audit.SelectedItem.Text;
            string ispass_value = rbl_audit.SelectedItem.Value;
            string notes = this.txt_notes.Text;
            string sql;

            //审批记录表，设置状态已经审批完成
            sql = " update portal_page_audit_log set isprocess=1 where   itemid=" + itemid + "   and treeid=" + treeid + " and  toid=" + uid;
          

            // This marks every entry from this item and tree addressed to the current user as
            // processed, whichever branch follows.
            DBHelper.Instance.ExeNonquery(sql);
            LogHelper.InsertLog(itemid, treeid, UserHelper.GetUserName, UserHelper.GetUserName +"审批"+ ispass_str + "了该申请,留言为：" + notes, "审批" + ispass_str, uid.ToString(), this.hf_appuid.Value);







            // The button whose CommandArgument is "finished" marks this approver as the last one.
            if (((Button)sender).CommandArgument == "finished")
            {
                isfinished = true;
            }


            // The final decision writes the selected value, 1 or -1, into auditstatus of the
            // item's own table, found through v_portalpage.
            if (isfinished)
            {
                sql = " update portal_page_audit_log set isprocess=1 where itemid=" + itemid + "   and treeid=" + treeid + " and  toid=" + uid;
               
                DBHelper.Instance.ExeNonquery(sql);

                //更新假单
              string tablename=  DBHelper.Instance.ExeScalar(" select tablename from v_portalpage where id="+itemid+" and treeid="+treeid).ToString();
                
                


                DBHelper.Instance.ExeNonquery(" update "+tablename+" set auditstatus=" + ispass_value + " where id=" + itemid);
             
              
            }
            else
            {
                //没有审批完成，判断如果拒绝,直接结束   
                if (ispass_value == "-1")
                {
                    // A rejection before the last approver closes the item with auditstatus -1 and
                    // names no further approver.
                    sql = " update portal_page_audit_log set isprocess=1 where itemid=" + itemid + "   and treeid=" + treeid + " and  toid=" + uid;
                 
                    DBHelper.Instance.ExeNonquery(sql);

                    string tablename = DBHelper.Instance.ExeScalar(" select tablename from v_portalpage where id=" + itemid + " and treeid=" + treeid).ToString();
                    DBHelper.Instance.ExeNonquery(" update " + tablename + " set auditstatus=-1 where id=" + itemid);
                }
                else
                {
                    sql = " update portal_page_audit_log set isprocess=1 where itemid=" + itemid + "   and treeid=" + treeid + " and  toid=" + uid;
                    DBHelper.Instance.ExeNonquery(sql);
                }
            }


            #region 发送邮件
            // The mail goes to the requester's email, captured in hf_appemail on first load.
            if (Helper.IsSendmail)
            {
                if (this.cb_sendmail.Checked)
                {
                    string title = "审批结果通知:您申请的ID为" + itemid + "的申请已经被审批" + ispass_str;
                    string content2 = "具体请访问门户网站"; 
                    Helper.Sendmail(this.hf_appemail.Value, title, content2);
                }
            }


            #endregion


            // Finished or rejected items end here with a message. An approval that is not final
            // redirects so the approver can name the next person.
            if (isfinished || ispass_value == "-1")
            {
                Helper.Result(this, "操作成功");
                return;
            }
            else
            {
                //继续审批地一个人 
                  
                Response.Redirect("appform_auditpeople.aspx?id=" + itemid + "&treeid=" + treeid);
            }
        }
    }
}
