/*
 * Lets a user ask for their account details by email. The page picks its panel by theme, and the
 * button strips spaces and percent signs from the entered address before handing it to
 * UsersHelper.SendCode, whose boolean result decides which message is shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Worklog
{
    /// <summary>
    /// 取回密码
    /// </summary>
    public class getpassword : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Panel pnl_default;
        protected Panel pnl_blue;
        protected TextBox myemail;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected Button btn_getpassword;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This is the same theme split as the login page: only "default" shows the first panel
            // and the red button.
            if (this.Page.Theme == "default")
            {
                pnl_default.Visible = true;
                pnl_blue.Visible = false;
                btn_getpassword.CssClass = "btn btn-danger";
            }
            else
            {
                pnl_default.Visible = false;
                pnl_blue.Visible = true;
            }
        }
        protected void btn_getpassword_Click(object sender, EventArgs e)
        {
            //发送该账户对应的邮件
            string email = myemail.Text;
            email = email.Replace(" ", "").Replace("%", "");
            if (UsersHelper.SendCode(email))
            {
                Helper.Result(this, "系统已经把账户发送到您的邮件里，由于网络延时，可能需要几分钟");

            }
            else
            {
                // A false result covers both an unknown address and a failure inside SendCode, and
                // the message does not tell them apart.
                Helper.Result(this, "该邮件对应的账户不存在或者系统发生错误");
            }

        }
    }
}
