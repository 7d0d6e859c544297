/*
 * Sets a new password for the user named in the query string, given the code also passed in the
 * query string. A cached counter per uid limits attempts before UsersHelper.GetPwd is called.
 */
using System;
using System.Web.UI.WebControls;
using Worklog;
namespace Worklog
{
    public class chagepwd : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected TextBox pwd;
        protected Button btn_submit;
        protected RequiredFieldValidator RequiredFieldValidator3;
       
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_submit_Click(object sender, EventArgs e)
        {
             string uid=Request.QueryString["uid"];
             string key=Request.QueryString["code"];
             string newPassword = pwd.Text;

             // The counter lives in the cache under "chagepwd_c" plus the uid, with a sliding
             // expiry equal to the session timeout in minutes. The first attempt stores 0 and each
             // later one adds 1, whether or not it succeeds. Attempts one through seven go
             // through, taking the counter from 0 to 6, and the eighth is refused because 6 > 5.
             if (Cache["chagepwd_c" + uid] != null)
             {
                 int tries = int.Parse(Cache["chagepwd_c" + uid].ToString());
                 if (tries > 5)
                 {
                     Helper.Result(this, "你多次修改失败，系统暂停修改密码");
                     return;
                 }
                 tries++;
                 Cache.Insert("chagepwd_c" + uid, tries, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(Session.Timeout));
             }
             else
             {
                 Cache.Insert("chagepwd_c" + uid, 0, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(Session.Timeout));
             }

             // int.Parse throws if uid is missing or not an integer. GetPwd reports whether the
             // code was accepted and the password changed.
             bool changed = UsersHelper.GetPwd(int.Parse(uid), key, newPassword);

             if (changed)
             {
                 Helper.Result(this, "修改成功");
             }
             else
             {
                 Helper.Result(this, "修改失败");                  
             }
        }
   }
}
