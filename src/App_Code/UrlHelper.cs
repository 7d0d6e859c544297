/*
 * Registers one ASP.NET page route per portal_tabs row, so that a tab's rewritename serves
 * ~/portal/default.aspx with the tab's id as the tabid route value.
 */
using System;
using System.Data;
using System.Web.Routing;

/// <summary>
/// 伪静态路由：每个页的 rewritename 指向 portal/default.aspx?tabid=N
/// </summary>
public class UrlHelper
{
    public static void InitUrl(RouteCollection routes)
    {
        DataTable dt;
        try
        {
            dt = DBHelper.Instance.ExeDataSet("select tabid, rewritename from portal_tabs").Tables[0];
        }
        catch (Exception)
        {
            return; // 尚未安装数据库
        }
        foreach (DataRow row in dt.Rows)
        {
            string name = row["rewritename"].ToString().Trim();
            // Blank names, names holding '?' and absolute links are skipped, since a route URL
            // cannot take them.
            if (name == "" || name.Contains("?") || name.Contains("://"))
            {
                continue;
            }
            // 链接相对于 portal/ 目录
            string url = name.StartsWith("/") ? name.TrimStart('/') : "portal/" + name;
            routes.MapPageRoute("tab_" + row["tabid"], url, "~/portal/default.aspx", false,
                new RouteValueDictionary { { "tabid", row["tabid"].ToString() } });
        }
    }
}
