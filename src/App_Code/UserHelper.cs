/*
 * Identifies the user of the current request by parsing the forms-authentication name as a numeric
 * uid. The users_users row and the role names for that uid are read from the database and kept in
 * HttpContext.Items for the rest of the request. The members return 0, an empty string, null or
 * false when there is no request, no authenticated user or no matching row.
 */
using System;
using System.Data;
using System.Web;

/// <summary>
/// 当前登录用户（表单验证票据的 Name 为 uid）
/// </summary>
public class UserHelper
{
    public static int GetUserId
    {
        get
        {
            HttpContext context = HttpContext.Current;
            int uid;
            // Anything other than an authenticated identity whose name parses as an integer gives
            // 0, which CurrentUser and IsInAnyRoles treat as no user.
            if (context == null || context.User == null || !context.User.Identity.IsAuthenticated
                || !int.TryParse(context.User.Identity.Name, out uid))
            {
                return 0;
            }
            return uid;
        }
    }

    /// <summary>
    /// 当前用户的 users_users 行，每个请求只查一次
    /// </summary>
    private static DataRow CurrentUser
    {
        get
        {
            int uid = GetUserId;
            if (uid <= 0)
            {
                return null;
            }
            HttpContext context = HttpContext.Current;
            DataRow row = context.Items["userhelper_user"] as DataRow;
            if (row == null)
            {
                DataTable dt = DBHelper.Instance.ExeDataSet("select uid, username, displayname from users_users where uid=" + uid).Tables[0];
                // A uid with no users_users row is not cached, so each later call in the same
                // request queries again.
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                row = dt.Rows[0];
                context.Items["userhelper_user"] = row;
            }
            return row;
        }
    }

    public static string GetUserName
    {
        get
        {
            DataRow row = CurrentUser;
            return row == null ? "" : row["displayname"].ToString();
        }
    }

    public static string GetLoginName
    {
        get
        {
            DataRow row = CurrentUser;
            return row == null ? "" : row["username"].ToString();
        }
    }

    /// <summary>
    /// 当前用户是否属于以 ; 分隔的任一角色（不区分大小写）
    /// </summary>
    public static bool IsInAnyRoles(string roles)
    {
        int uid = GetUserId;
        if (uid <= 0)
        {
            return false;
        }
        HttpContext context = HttpContext.Current;
        DataTable mine = context.Items["userhelper_roles"] as DataTable;
        if (mine == null)
        {
            mine = DBHelper.Instance.ExeDataSet("select rolename from users_usersinroles where uid=" + uid).Tables[0];
            context.Items["userhelper_roles"] = mine;
        }
        foreach (string role in roles.Split(';'))
        {
            foreach (DataRow row in mine.Rows)
            {
                // Each ';'-separated entry is trimmed and empty entries are skipped; for example
                // "Admins; editors" matches a stored role "EDITORS".
                if (role.Trim() != "" && string.Equals(row["rolename"].ToString(), role.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
