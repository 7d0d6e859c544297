/*
 * Shows the login form in one of two looks chosen by page theme, and signs the user in on the
 * button click. UsersHelper.Login returns a user id, and any value above zero counts as success.
 * On success the session is cleared and the browser is sent to the forms-authentication return
 * URL; otherwise an error message is shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Portal
{
    /// <summary>
    /// 首页登录表单
    /// </summary>
    public class Login : System.Web.UI.Page
    {
        protected Panel pnl_default;
        protected Panel pnl_blue;
        protected HtmlForm form1;
        protected TextBox txt_username;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox txt_pwd;
        protected RequiredFieldValidator RequiredFieldValidator3;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the theme named "default" gets the first panel and the red button style; every
            // other theme falls through to the blue panel and keeps the button's markup style.
            if (this.Page.Theme == "default")
            {
                pnl_default.Visible = true;
                pnl_blue.Visible = false;
                Button1.CssClass = "btn btn-danger";
            }
            else
            {
                pnl_default.Visible = false;
                pnl_blue.Visible = true;
            }
        }


        /// <summary>
        /// 登录按钮
        /// </summary>
        protected void Button1_Click(object sender, System.EventArgs e)
        {
            int uid = UsersHelper.Login(txt_username.Text, txt_pwd.Text);
            if (uid > 0)
            {
                // Session.Clear removes every item, including the islogin marker that
                // Session_Start sets.
                Session.Clear();
                
                // The id string is passed as the user name, and the call returns the ReturnUrl
                // from the query string or the configured default URL.
                this.Response.Redirect(System.Web.Security.FormsAuthentication.GetRedirectUrl(uid.ToString(), true));
            }
            else
            {
                Helper.Result(this, "用户名或者密码错误");
            }
        }
    }
}
