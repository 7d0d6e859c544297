/*
 * Gathers the page helpers used across the portal: alert scripts registered as startup scripts, a
 * five-minute cache of query results with clearing by key prefix, connection strings, appSettings
 * and key/value XML files, SMTP mail configured from app_data/email.xml, row_number paging and
 * page links, semicolon-joined CheckBoxList selections and an MD5 password hash. The members are
 * static and keep no state of their own. The cache and paging queries run through
 * DBHelper.Instance. Sendmail gets its settings through ReadConfigXml and ReadConfigValue, and
 * IsSendmail and IsUseAd read their flags through GetWebconfig.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

/// <summary>
/// 公共助手：提示、缓存、配置文件、邮件、分页、复选框列表、加密
/// </summary>
public class Helper
{
    #region 提示

    private static void Script(Page page, string script)
    {
        // The key is "helper_" plus the hash of the script text, so the same script registered
        // twice in one request is emitted once, while different messages get different keys.
        page.ClientScript.RegisterStartupScript(page.GetType(), "helper_" + script.GetHashCode(), script, true);
    }

    private static string Js(string s)
    {
        // Escapes quotes and backslashes, so msg and url can sit inside the single-quoted
        // JavaScript literals built below.
        return HttpUtility.JavaScriptStringEncode(s);
    }

    public static void Result(Page page, string msg)
    {
        Script(page, "alert('" + Js(msg) + "');");
    }

    public static void Result(Page page, string msg, string url)
    {
        Script(page, "alert('" + Js(msg) + "');location.href='" + Js(url) + "';");
    }

    public static void ResultRefresh(Page page, string msg)
    {
        // Assigning window.location to itself loads the current URL again with a GET, so the form
        // is not posted a second time.
        Script(page, "alert('" + Js(msg) + "');window.location=window.location;");
    }

    /// <summary>
    /// 弹出窗口中提示，关闭窗口并刷新父页面
    /// </summary>
    public static void ResultAjax(Page page, string msg)
    {
        // Inside a frame whose parent defines ClosePopWithRefresh, the parent closes the popup and
        // refreshes itself; otherwise the page reloads as ResultRefresh does.
        Script(page, "alert('" + Js(msg) + "');if(parent!=window&&parent.ClosePopWithRefresh){parent.ClosePopWithRefresh(true);}else{window.location=window.location;}");
    }

    #endregion

    #region 缓存

    public static object GetCache(string key)
    {
        return HttpRuntime.Cache[key];
    }

    public static object GetCache(string key, string sql)
    {
        object o = HttpRuntime.Cache[key];
        // On a miss the query runs and its result is stored. The same object is handed to every
        // later caller until it expires, so a caller that changes it changes what other requests
        // see.
        if (o == null)
        {
            o = DBHelper.Instance.ExeDataSet(sql);
            // The expiry is absolute: the entry drops five minutes after it was loaded, however
            // often it is read, unless Refresh removes it sooner.
            HttpRuntime.Cache.Insert(key, o, null, DateTime.Now.AddMinutes(5), Cache.NoSlidingExpiration);
        }
        return o;
    }

    /// <summary>
    /// 清除以 keyPrefix 开头的缓存（不区分大小写）
    /// </summary>
    public static void Refresh(string keyPrefix)
    {
        // Keys are collected first and removed in a second pass, so the cache is not changed while
        // it is being enumerated.
        List<string> keys = new List<string>();
        IDictionaryEnumerator en = HttpRuntime.Cache.GetEnumerator();
        while (en.MoveNext())
        {
            string key = en.Key.ToString();
            if (key.StartsWith(keyPrefix, StringComparison.OrdinalIgnoreCase))
            {
                keys.Add(key);
            }
        }
        foreach (string key in keys)
        {
            HttpRuntime.Cache.Remove(key);
        }
    }

    public static void Refresh()
    {
        // An empty prefix matches every key, so this empties the whole application cache,
        // including entries this class did not create.
        Refresh("");
    }

    #endregion

    #region 配置

    public static string GetCon()
    {
        return GetCon("connectionstring");
    }

    public static string GetCon(string name)
    {
        // Names are compared ignoring case, and a name that is not found yields "" rather than an
        // error.
        foreach (ConnectionStringSettings cs in WebConfigurationManager.ConnectionStrings)
        {
            if (string.Equals(cs.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return cs.ConnectionString;
            }
        }
        return "";
    }

    public static DataSet Readxml(string virtualPath)
    {
        DataSet ds = new DataSet();
        ds.ReadXml(HttpContext.Current.Server.MapPath(virtualPath));
        return ds;
    }

    public static DataTable ReadConfigXml(string virtualPath)
    {
        // Only the first table read from the file is used; a file that yields no table makes
        // Tables[0] throw.
        return Readxml(virtualPath).Tables[0];
    }

    /// <summary>
    /// 每行为（键，值），返回键对应的值
    /// </summary>
    public static object ReadConfigValue(DataTable dt, string key)
    {
        // Compares the first column exactly, with case, and returns the second column of the first
        // match. A missing key gives "", which callers turn into an empty setting with ToString().
        foreach (DataRow row in dt.Rows)
        {
            if (row[0].ToString() == key)
            {
                return row[1];
            }
        }
        return "";
    }

    /// <summary>
    /// 扩展名（如 .txt）是否为列表（如 .doc.txt.jpg）中的一整项
    /// </summary>
    public static bool IsAllowedExt(string extList, string ext)
    {
        // For example, ".doc.txt.jpg" splits into "", "doc", "txt" and "jpg", and ".TXT" becomes
        // "txt" and is found, while ".tx" is not, because whole items are compared. An empty ext
        // is rejected first, because it would otherwise match the empty first item.
        return ext != "" && Array.IndexOf(extList.ToLower().Split('.'), ext.ToLower().TrimStart('.')) >= 0;
    }

    public static string GetWebconfig(string key)
    {
        // A missing key gives "", so callers can compare the result without checking for null.
        return WebConfigurationManager.AppSettings[key] ?? "";
    }

    public static void UpdateWebconfig(string key, string value)
    {
        string path = HttpContext.Current.Server.MapPath("~/web.config");
        XmlDocument doc = new XmlDocument();
        doc.Load(path);
        // Finds the add element for the key, or creates one and appends it under appSettings, then
        // sets its value.
        XmlElement setting = (XmlElement)doc.SelectSingleNode("configuration/appSettings/add[@key='" + key + "']");
        if (setting == null)
        {
            setting = doc.CreateElement("add");
            setting.SetAttribute("key", key);
            doc.SelectSingleNode("configuration/appSettings").AppendChild(setting);
        }
        setting.SetAttribute("value", value);
        // Saving web.config makes ASP.NET restart the application, which also empties
        // HttpRuntime.Cache.
        doc.Save(path);
    }

    public static bool IsSendmail
    {
        // Only the exact string "1" turns the flag on; a missing key reads as "" and therefore as
        // off.
        get { return GetWebconfig("issendmail") == "1"; }
    }

    public static bool IsUseAd
    {
        get { return GetWebconfig("isusead") == "1"; }
    }

    #endregion

    #region 邮件

    public static void Sendmail(string to, string subject, string htmlBody)
    {
        DataTable dt = ReadConfigXml("~/app_data/email.xml");
        string username = ReadConfigValue(dt, "username").ToString();
        int port;
        // An empty or non-numeric port setting falls back to 25.
        if (!int.TryParse(ReadConfigValue(dt, "port").ToString(), out port))
        {
            port = 25;
        }
        MailMessage mail = new MailMessage();
        mail.From = new MailAddress(ReadConfigValue(dt, "mail").ToString(), ReadConfigValue(dt, "friendlyname").ToString(), Encoding.UTF8);
        mail.To.Add(to);
        mail.Subject = subject;
        mail.SubjectEncoding = Encoding.UTF8;
        mail.Body = htmlBody;
        mail.BodyEncoding = Encoding.UTF8;
        mail.IsBodyHtml = true;
        SmtpClient client = new SmtpClient(ReadConfigValue(dt, "smtp").ToString(), port);
        // With an empty username no credentials are set, so the mail is sent without an SMTP
        // login.
        if (username != "")
        {
            client.Credentials = new NetworkCredential(username, ReadConfigValue(dt, "password").ToString());
        }
        // Both the message and the client are disposed after sending, also when Send throws.
        using (mail)
        using (client)
        {
            client.Send(mail);
        }
    }

    #endregion

    #region 分页

    /// <summary>
    /// sql 中已含 rowindex 列（row_number），返回只取当前页的语句
    /// </summary>
    public static string PrepareSql(string sql, int currentPage, int pageSize, ref int recordCount)
    {
        // The query is wrapped as a derived table for the count, so it must be valid as a SQL
        // Server subquery; for example, ORDER BY is not allowed there without TOP.
        recordCount = Convert.ToInt32(DBHelper.Instance.ExeScalar("select count(*) from (" + sql + ") t"));
        if (currentPage < 1)
        {
            currentPage = 1;
        }
        // For example, currentPage 3 with pageSize 10 selects rowindex 21 to 30. A page below 1
        // becomes page 1, and a page past the end returns no rows while recordCount still holds
        // the full total.
        return "select * from (" + sql + ") t where rowindex between " + ((currentPage - 1) * pageSize + 1) + " and " + (currentPage * pageSize) + " order by rowindex";
    }

    /// <summary>
    /// 分页链接，urlPrefix 以 ? 或 &amp; 结尾
    /// </summary>
    public static string Pagination(int recordCount, int pageSize, int currentPage, string urlPrefix)
    {
        // Rounds up: 25 records at 10 per page give (25+9)/10 = 3 pages. Zero records give 0
        // pages, so only the total is written, and a pageSize of 0 or less counts as one page.
        int pages = pageSize > 0 ? (recordCount + pageSize - 1) / pageSize : 1;
        StringBuilder sb = new StringBuilder();
        sb.Append("共" + recordCount + "条 ");
        for (int i = 1; i <= pages; i++)
        {
            if (i == currentPage)
            {
                sb.Append("<b>" + i + "</b> ");
            }
            else
            {
                // urlPrefix is written as given, so it must already end in ? or & for currentpage
                // to form a valid parameter.
                sb.Append("<a href='" + urlPrefix + "currentpage=" + i + "'>" + i + "</a> ");
            }
        }
        return sb.ToString();
    }

    public static void PagedList(SiteUtils.CollectionPager pager, Repeater repeater, DataSet ds)
    {
        // The pager gets the whole table's view and picks the page from the query string; the
        // repeater is then bound to that page only.
        pager.DataSource = ds.Tables[0].DefaultView;
        pager.BindToControl = repeater;
        repeater.DataSource = pager.DataSourcePaged;
        repeater.DataBind();
    }

    #endregion

    #region 复选框列表（以 ; 分隔）

    public static void SetCheckBoxListValue(string values, CheckBoxList cbl)
    {
        // Values are split on ';' and matched exactly. "a;b" selects the items valued a and b and
        // clears all others, and an empty string selects only items whose value is empty.
        List<string> list = new List<string>(values.Split(';'));
        foreach (ListItem li in cbl.Items)
        {
            li.Selected = list.Contains(li.Value);
        }
    }

    public static string GetCheckBoxListValue(CheckBoxList cbl)
    {
        List<string> list = new List<string>();
        foreach (ListItem li in cbl.Items)
        {
            if (li.Selected)
            {
                list.Add(li.Value);
            }
        }
        // Joins the selected values in list order with ';', the inverse of SetCheckBoxListValue.
        // With nothing selected the result is "".
        return string.Join(";", list.ToArray());
    }

    public static void SetCheckBoxListText(string texts, CheckBoxList cbl)
    {
        List<string> list = new List<string>(texts.Split(';'));
        foreach (ListItem li in cbl.Items)
        {
            // Works like SetCheckBoxListValue but matches the display text instead of the value.
            li.Selected = list.Contains(li.Text);
        }
    }

    public static string GetCheckBoxListText(CheckBoxList cbl)
    {
        List<string> list = new List<string>();
        foreach (ListItem li in cbl.Items)
        {
            if (li.Selected)
            {
                list.Add(li.Text);
            }
        }
        return string.Join(";", list.ToArray());
    }

    #endregion

    /// <summary>
    /// 密码加密：UTF-16 的 MD5，形如 CE-0B-FD-...
    /// </summary>
    public static string Encrypt(string plain)
    {
        using (MD5 md5 = MD5.Create())
        {
            // Hashes the UTF-16LE bytes, so the same password hashed as UTF-8 would not match.
            // BitConverter writes upper-case hex pairs joined by dashes, 47 characters for the
            // 16-byte digest.
            return BitConverter.ToString(md5.ComputeHash(Encoding.Unicode.GetBytes(plain)));
        }
    }
}
