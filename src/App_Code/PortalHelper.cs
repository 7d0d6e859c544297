/*
 * Answers per-request questions for portal pages. It builds the PageSecurity of the current tab
 * once per request and keeps it in HttpContext.Items, and it tells whether the user may edit, is
 * an administrator or power user, or moderates messages. It also formats dates and absolute URLs.
 * GetHtmlImageUrlList copies remote images found in HTML into AppHelper's monthly upload folder
 * and points their src at the copies, and RefreshModule drops one module's cache entry.
 */
using System;
using System.Data;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Portal.BLL;

/// <summary>
/// 门户助手：页权限、当前用户身份、日期、地址、远程图片、模块缓存
/// </summary>
public class PortalHelper
{
    /// <summary>
    /// 当前请求（查询字符串 tabid，或 mid 所在页）的权限，每个请求只算一次
    /// </summary>
    public static PageSecurity GetPageSecurity()
    {
        // HttpContext.Items lives for one request only, so later calls in the same request reuse
        // this object and the next request builds a new one.
        PageSecurity ps = HttpContext.Current.Items["portalhelper_security"] as PageSecurity;
        if (ps == null)
        {
            ps = new PageSecurity(GetTabId());
            HttpContext.Current.Items["portalhelper_security"] = ps;
        }
        return ps;
    }

    private static int GetTabId()
    {
        HttpRequest req = HttpContext.Current.Request;
        int tabid, mid;
        // A numeric tabid in the query string wins. Only when it is missing or not a number is mid
        // looked up and its module's tabid used; for example, ?mid=7 for a module on tab 3 gives
        // 3. If neither works, tabid stays 0.
        if (!int.TryParse(req.QueryString["tabid"], out tabid) && int.TryParse(req.QueryString["mid"], out mid))
        {
            DataView dv = TabHelper.GetModulesById(mid);
            if (dv.Count > 0)
            {
                int.TryParse(dv[0]["tabid"].ToString(), out tabid);
            }
        }
        return tabid;
    }

    /// <summary>
    /// 编辑模式：登录用户对当前页有写或设计权限
    /// </summary>
    public static bool iseditmode
    {
        get
        {
            // Anonymous users, with an id of 0 or less, never get edit mode, whatever the page
            // permissions say.
            if (UserHelper.GetUserId <= 0)
            {
                return false;
            }
            PageSecurity ps = GetPageSecurity();
            return ps.MayWriteTab || ps.MayWriteTree || ps.MayDesignTab || ps.MayDesignTree;
        }
    }

    public static bool isadmin
    {
        get { return UserHelper.IsInAnyRoles(PortalConst.Administrators); }
    }

    public static bool ispoweruser
    {
        get { return UserHelper.IsInAnyRoles(PortalConst.PowerUsers); }
    }

    /// <summary>
    /// 留言版主：管理员，或留言分类 sendto 中列出的用户（登录名或邮箱）
    /// </summary>
    public static bool ismsgadmin
    {
        get
        {
            if (isadmin)
            {
                return true;
            }
            int uid = UserHelper.GetUserId;
            if (uid <= 0)
            {
                return false;
            }
            DataTable user = UsersHelper.GetUserInfoById(uid);
            int catid;
            string sql = "select sendto from portal_messagecat";
            // Without a numeric msgcatid every category is scanned, so a user listed in any
            // category's sendto counts as moderator.
            if (int.TryParse(HttpContext.Current.Request.QueryString["msgcatid"], out catid))
            {
                sql += " where id=" + catid;
            }
            foreach (DataRow row in DBHelper.Instance.ExeDataSet(sql).Tables[0].Rows)
            {
                // sendto entries may be separated by ';', ',' or spaces. Each entry is compared,
                // ignoring case, with the user's login name and e-mail; if the user row is
                // missing, nothing matches.
                foreach (string name in row["sendto"].ToString().Split(new char[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (user.Rows.Count > 0 && (string.Equals(name, user.Rows[0]["username"].ToString(), StringComparison.OrdinalIgnoreCase)
                        || string.Equals(name, user.Rows[0]["email"].ToString(), StringComparison.OrdinalIgnoreCase)))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public static string GetDate(object date)
    {
        DateTime d;
        // A DateTime is formatted directly, and other values are parsed from their text and then
        // formatted. Unparseable values come back as their own text, and null gives "".
        if (date is DateTime)
        {
            return ((DateTime)date).ToString("yyyy-MM-dd");
        }
        if (date != null && DateTime.TryParse(date.ToString(), out d))
        {
            return d.ToString("yyyy-MM-dd");
        }
        return date == null ? "" : date.ToString();
    }

    /// <summary>
    /// 站点内相对地址转为完整地址（用于邮件），站点地址取 web.config 的 siteurl
    /// </summary>
    public static string GetFullUrl(string appRelativeUrl)
    {
        // Trimming the trailing slash of siteurl and the leading slash of the relative URL leaves
        // exactly one slash at each join; for example, app path "/portal/" and "/a.aspx" give
        // siteurl + "/portal/a.aspx".
        return Helper.GetWebconfig("siteurl").TrimEnd('/') + AppHelper.GetAppPath() + appRelativeUrl.TrimStart('/');
    }

    /// <summary>
    /// 下载 html 中的远程图片到本站，替换为本地地址
    /// </summary>
    public static string GetHtmlImageUrlList(string html, bool download)
    {
        if (!download)
        {
            return html;
        }
        string host = HttpContext.Current.Request.Url.Host;
        string savepath = AppHelper.GetFileSavePath();
        // Captures only absolute http or https src values, quoted or not, up to the next quote,
        // whitespace or >.
        MatchCollection ms = Regex.Matches(html, "<img[^>]+src\\s*=\\s*[\"']?(https?://[^\"'\\s>]+)", RegexOptions.IgnoreCase);
        foreach (Match m in ms)
        {
            string url = m.Groups[1].Value;
            Uri uri;
            // Malformed URLs and images already on the current host are left unchanged.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Host == host)
            {
                continue;
            }
            string ext = Path.GetExtension(uri.AbsolutePath).ToLower();
            // A GUID file name avoids clashes. The extension is kept only for jpg, jpeg, gif, png
            // and bmp; anything else is saved as .jpg.
            string local = savepath + Guid.NewGuid().ToString("N") + (Regex.IsMatch(ext, "^\\.(jpe?g|gif|png|bmp)$") ? ext : ".jpg");
            try
            {
                Directory.CreateDirectory(HttpContext.Current.Server.MapPath(savepath));
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(uri, HttpContext.Current.Server.MapPath(local));
                }
                // Replace rewrites every occurrence of this URL in the HTML, so an image used
                // several times points at the one local copy.
                html = html.Replace(url, local);
            }
            catch (Exception)
            {
                continue; // 下载失败则保留原地址
            }
        }
        return html;
    }

    public static void RefreshModule(string cachePrefix, int moduleid)
    {
        // The key is the prefix followed by the module id; for example, "prefix" and 12 give
        // "prefix12".
        HttpRuntime.Cache.Remove(cachePrefix + moduleid);
    }
}
