/*
 * Manages accounts in users_users and its related tables: login and logout through
 * forms-authentication cookies named by uid, adding, updating and deleting users, and replacing a
 * user's roles. It also runs a password reset that mails a code valid for one day. Every password
 * passes through Helper.Encrypt before it is written or compared, so stored values are in
 * encrypted form. All database work goes through DBHelper.Instance, one connection per call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;

/// <summary>
/// 用户管理：登录、用户、角色、找回密码
/// </summary>
public class UsersHelper
{
    #region 登录

    /// <summary>
    /// 登录成功发放表单验证票据（Name 为 uid），返回 uid，失败返回 0
    /// </summary>
    public static int Login(string username, string password)
    {
        // The password is encrypted before the lookup, so the match is against stored encrypted
        // values; with no matching row ExecuteScalar gives null and the method returns 0.
        object o = DBHelper.Instance.ExeScalar("select uid from users_users where username=@username and password=@password",
            new SqlParameter[] { new SqlParameter("@username", username), new SqlParameter("@password", Helper.Encrypt(password)) });
        if (o == null || o == DBNull.Value)
        {
            return 0;
        }
        int uid = Convert.ToInt32(o);
        // The cookie is not persistent, so it lasts for the browser session; UserHelper.GetUserId
        // later parses its name back into the uid.
        FormsAuthentication.SetAuthCookie(uid.ToString(), false);
        return uid;
    }

    /// <summary>
    /// AD模式：以 Windows 账户登录，系统中没有则新建
    /// </summary>
    public static void LoginAd(string identityName)
    {
        string username = identityName.Substring(identityName.LastIndexOf('\\') + 1);
        if (username == "")
        {
            return;
        }
        object o = DBHelper.Instance.ExeScalar("select uid from users_users where username=@username",
            new SqlParameter[] { new SqlParameter("@username", username) });
        // A Windows account not yet known is created with a random GUID as password and the login
        // name as display name.
        int uid = (o == null || o == DBNull.Value)
            ? AddUser(username, Guid.NewGuid().ToString(), username, "", "", "", "", "", "", "", "", "", "")
            : Convert.ToInt32(o);
        FormsAuthentication.SetAuthCookie(uid.ToString(), false);
    }

    public static void Logout()
    {
        FormsAuthentication.SignOut();
        // Session is null when session state is off for the request, so the check avoids a null
        // reference.
        if (HttpContext.Current.Session != null)
        {
            HttpContext.Current.Session.Abandon();
        }
    }

    #endregion

    #region 用户

    public static DataTable GetUserInfoById(int uid)
    {
        return DBHelper.Instance.ExeDataSet("select * from users_users where uid=" + uid).Tables[0];
    }

    /// <summary>
    /// 用户名已存在返回 0，成功返回新 uid
    /// </summary>
    public static int AddUser(string username, string password, string displayname, string office, string fax, string tel, string email, string department, string avtor, string sex, string title, string staffcode, string intro)
    {
        // A taken username is refused by this count before anything is inserted, and the method
        // returns 0.
        object o = DBHelper.Instance.ExeScalar("select count(*) from users_users where username=@username",
            new SqlParameter[] { new SqlParameter("@username", username) });
        if (Convert.ToInt32(o) > 0)
        {
            return 0;
        }
        // The batch ends with select scope_identity(), so ExeScalar returns the identity of the
        // row just inserted, which becomes the new uid.
        string sql = @"insert into users_users(username,password,displayname,office,fax,tel,email,department,avtor,sex,title,staffcode,intro)
            values(@username,@password,@displayname,@office,@fax,@tel,@email,@department,@avtor,@sex,@title,@staffcode,@intro); select scope_identity()";
        SqlParameter[] parms = new SqlParameter[]
        {
            new SqlParameter("@username", username),
            new SqlParameter("@password", Helper.Encrypt(password)),
            new SqlParameter("@displayname", displayname),
            new SqlParameter("@office", office),
            new SqlParameter("@fax", fax),
            new SqlParameter("@tel", tel),
            new SqlParameter("@email", email),
            new SqlParameter("@department", department),
            new SqlParameter("@avtor", avtor),
            new SqlParameter("@sex", sex),
            new SqlParameter("@title", title),
            new SqlParameter("@staffcode", staffcode),
            new SqlParameter("@intro", intro)
        };
        return Convert.ToInt32(DBHelper.Instance.ExeScalar(sql, parms));
    }

    /// <summary>
    /// 密码为空则保留原密码
    /// </summary>
    public static void UpdateUser(int uid, string username, string password, string email, string department, string displayname, string tel, string fax, string office, string title, string staffcode, string avtor, string sex, string intro)
    {
        // The password assignment is appended only for a non-empty password, and the matching
        // parameter is added below under the same test, so the two must change together.
        string sql = @"update users_users set username=@username,email=@email,department=@department,displayname=@displayname,tel=@tel,fax=@fax,
            office=@office,title=@title,staffcode=@staffcode,avtor=@avtor,sex=@sex,intro=@intro" + (password == "" ? "" : ",password=@password") + " where uid=@uid";
        List<SqlParameter> parms = new List<SqlParameter>
        {
            new SqlParameter("@uid", uid),
            new SqlParameter("@username", username),
            new SqlParameter("@email", email),
            new SqlParameter("@department", department),
            new SqlParameter("@displayname", displayname),
            new SqlParameter("@tel", tel),
            new SqlParameter("@fax", fax),
            new SqlParameter("@office", office),
            new SqlParameter("@title", title),
            new SqlParameter("@staffcode", staffcode),
            new SqlParameter("@avtor", avtor),
            new SqlParameter("@sex", sex),
            new SqlParameter("@intro", intro)
        };
        if (password != "")
        {
            parms.Add(new SqlParameter("@password", Helper.Encrypt(password)));
        }
        DBHelper.Instance.ExeNonquery(sql, parms.ToArray());
    }

    public static void DeleteUser(int uid)
    {
        // The user's role links are removed in the same batch as the user row.
        DBHelper.Instance.ExeNonquery("delete from users_usersinroles where uid=" + uid + "; delete from users_users where uid=" + uid);
    }

    #endregion

    #region 角色

    public static DataTable GetAllRoles()
    {
        return DBHelper.Instance.ExeDataSet("select * from users_roles order by id").Tables[0];
    }

    public static string GetUserRolesString(int uid)
    {
        DataTable dt = DBHelper.Instance.ExeDataSet("select rolename from users_usersinroles where uid=" + uid).Tables[0];
        string[] roles = new string[dt.Rows.Count];
        for (int i = 0; i < roles.Length; i++)
        {
            roles[i] = dt.Rows[i]["rolename"].ToString();
        }
        // Role names are joined with ';', the separator UserHelper.IsInAnyRoles splits on; a user
        // with no roles gives an empty string.
        return string.Join(";", roles);
    }

    public static void UpdateUserRoles(int uid, string[] roles)
    {
        // Roles are replaced wholesale: all existing links are deleted, then one insert runs per
        // non-empty name, so an empty array removes every role.
        DBHelper.Instance.ExeNonquery("delete from users_usersinroles where uid=" + uid);
        foreach (string role in roles)
        {
            if (role != "")
            {
                DBHelper.Instance.ExeNonquery("insert into users_usersinroles(uid,rolename) values(@uid,@rolename)",
                    new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@rolename", role) });
            }
        }
    }

    #endregion

    #region 找回密码

    /// <summary>
    /// 按邮箱找到账户，保存验证码并把修改密码的链接发到邮箱
    /// </summary>
    public static bool SendCode(string email)
    {
        try
        {
            object o = DBHelper.Instance.ExeScalar("select uid from users_users where email=@email",
                new SqlParameter[] { new SqlParameter("@email", email) });
            // An unknown or empty email returns false and sends nothing.
            if (email == "" || o == null || o == DBNull.Value)
            {
                return false;
            }
            int uid = Convert.ToInt32(o);
            DataTable dt = GetUserInfoById(uid);
            string code = Guid.NewGuid().ToString("N");
            // Any earlier code for the user is deleted first, so only the newest emailed link can
            // succeed.
            DBHelper.Instance.ExeNonquery("delete from users_getpwd where uid=" + uid + "; insert into users_getpwd(uid,code,createdate) values(@uid,@code,@createdate)",
                new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@code", code), new SqlParameter("@createdate", DateTime.Now) });
            // The link carries the uid and the 32-hex-digit code (Guid format N) that GetPwd
            // checks.
            string url = PortalHelper.GetFullUrl("chagepwd.aspx?uid=" + uid + "&code=" + code);
            Helper.Sendmail(email, "找回密码", "<div>您的账户：" + HttpUtility.HtmlEncode(dt.Rows[0]["username"].ToString())
                + "</div><div>请点击以下链接修改密码：<a href='" + url + "'>" + url + "</a></div>");
            return true;
        }
        catch (Exception)
        {
            // A failure in the lookup, the storage or the mail sending is reported as false.
            return false;
        }
    }

    /// <summary>
    /// 验证码正确（一天内有效）则设置新密码
    /// </summary>
    public static bool GetPwd(int uid, string code, string newPassword)
    {
        // A code counts only if it matches the uid and was created within the last 24 hours; for
        // example a code stored at 09:00 is accepted until 09:00 the next day.
        object o = DBHelper.Instance.ExeScalar("select count(*) from users_getpwd where uid=@uid and code=@code and createdate>@since",
            new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@code", code ?? ""), new SqlParameter("@since", DateTime.Now.AddDays(-1)) });
        if (Convert.ToInt32(o) == 0 || string.IsNullOrEmpty(newPassword))
        {
            return false;
        }
        // The code is deleted in the same batch as the password change, so each emailed link works
        // once.
        DBHelper.Instance.ExeNonquery("update users_users set password=@password where uid=@uid; delete from users_getpwd where uid=@uid",
            new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@password", Helper.Encrypt(newPassword)) });
        return true;
    }

    #endregion
}
