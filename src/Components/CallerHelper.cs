/*
 * Builds HTML fragments for portal pages out of database rows. Most public methods run one SQL
 * query through DBHelper.Instance, walk the rows of the first table and join list items, links and
 * images into a string for the caller to embed. Caller-supplied id lists and sort columns go
 * through SafeIdList and SafeOrderBy, which drop characters before the text is spliced into the
 * SQL; counts are ints and go in as numbers. The GetNews, GetAnnounce, GetPageForm and
 * GetPageTreeDoc overload families fill in defaults and forward to one full version each, which
 * picks one of eight markup layouts from showclass, theme and showdate. The RSS pair stores feed
 * items in a shared cache table and keeps the rows it reads back in the ASP.NET cache, keyed by
 * feed URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;

using System.Web;
using System.Collections;
using Zalvatro.Rss;
using Portal.BLL;

public class CallerHelper
{
    /// <summary>
    /// Keeps only digits, commas, spaces and single quotes from an id list, so the result can be
    /// spliced into an IN (...) clause or an equality test. A null input is returned as null, and
    /// an input with no allowed characters becomes an empty string.
    /// </summary>
    private static string SafeIdList(string ids)
    {
        if (ids == null) return ids;
        StringBuilder safe = new StringBuilder();
        foreach (char c in ids)
        {
            // Example: "3, 5;x" is scanned character by character; '3', ',', ' ' and '5' are kept,
            // while ';' and 'x' are dropped, which gives "3, 5".
            if (char.IsDigit(c) || c == ',' || c == ' ' || c == '\'')
                safe.Append(c);
        }
        return safe.ToString();
    }

    /// <summary>
    /// Keeps letters, digits, underscores, dots, commas, spaces and square brackets, so a sort
    /// expression like " portal_pagedoc.id " or "[click], itemid" passes through unchanged before
    /// being placed after ORDER BY. Null comes back as null.
    /// </summary>
    private static string SafeOrderBy(string orderby)
    {
        if (orderby == null) return orderby;
        StringBuilder safe = new StringBuilder();
        foreach (char c in orderby)
        {
            // char.IsLetterOrDigit accepts any Unicode letter or digit, not only ASCII. Example:
            // "click-1" becomes "click1" because '-' is not in the allowed set.
            if (char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == ',' || c == ' ' || c == '[' || c == ']')
                safe.Append(c);
        }
        return safe.ToString();
    }

    /// <summary>
    /// Returns the navigation markup that TabHelper holds in its cache; nothing is queried here.
    /// </summary>
    public static string GetNav()
    {
        return TabHelper.GetNavFromCache();
    }

    /// <summary>
    /// Renders up to six of the newest non-deleted page documents as a ul list, each linking to
    /// Binn.ashx by document id.
    /// </summary>
    public static string GetPageDocFormDB(string treeid)
    {
        string sql = "";

        string retStr = "";
       
        retStr += "<ul class=zdgh-list>";
        // Both "0" and the empty string mean no tree filter, so the six newest documents across
        // all trees are listed.
        if (treeid == "0" || treeid == "")
        {


            sql = " select top 6 filename ,id from portal_pagedoc where isdelete=0 order by id desc  ";
        }
        else
        {
            // The filtered id text is placed between single quotes inside the IN list, so it is
            // compared as a quoted value.
            sql = " select top 6 filename ,id from portal_pagedoc where isdelete=0 and treeid in ('" + SafeIdList(treeid) + "') order by id desc";


        }
        DataSet ds= DBHelper.Instance.ExeDataSet(sql);
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // Each row becomes one li with a fixed label link pointing to "#" and a second link
            // that opens Binn.ashx?id= in a new window, showing the file name as its text.
            retStr+="  <li><a href=# class=link12ls>【文档】</a><a target=_blank href=Binn.ashx?id=" + dr["id"].ToString() + " class=link12ls>" + dr["filename"] + "</a></li>  ";

        }
        retStr += "</ul>";
        return retStr;

    }
    /// <summary>
    /// Renders six custom-link items for the current user, with the theme name used to build the
    /// icon path under App_Themes. Guests get placeholders; signed-in users get their stored links,
    /// and missing rows are first created in portal_mycustom so that six always exist afterward.
    /// </summary>
    public static string GetMyCustom(string theme)
    {
        string retStr = "";
        int userid = UserHelper.GetUserId;
        // A user id of zero or less is treated as a guest: six identical items are emitted, each
        // linking to EditMyCustom.aspx with "--" as text, and the database is not touched.
        if (userid <= 0) // 游客
        {
            for (int i = 0; i < 6; i++)
            {

                retStr += " <li><a class=link1o target=_blank   href=EditMyCustom.aspx><img border=0px src='../App_Themes/" + theme + "/lo_icon12.gif'>--</a></li> ";
            }
        }
        else
        {
            //如果编辑过


            DataSet ds = DBHelper.Instance.ExeDataSet(" select top 6* from portal_mycustom where myid="+userid);
            // Pads the user's rows up to six. Example: with 4 stored rows the loop runs for i = 4
            // and 5, producing two insert statements with empty url and name; with 6 or more rows
            // the loop does not run.
            int count = ds.Tables[0].Rows.Count;
            string sql = "";
            for (int i = count; i < 6; i++)
            {
                // The inserts are concatenated into one SQL string so that all the padding rows go
                // to the database in a single ExeNonquery call.
                sql += "  insert into portal_mycustom (myid,url,name) values('" + userid + "','','') ";
            }
            if (sql != "")
            {
                // After padding, the select is run again so the freshly inserted blank rows appear
                // in the output; without the re-query the user would see fewer than six items on
                // the first visit.
                DBHelper.Instance.ExeNonquery(sql);
                ds = DBHelper.Instance.ExeDataSet(" select top 6 * from portal_mycustom where myid=" + userid);

            }


            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                // The stored url is attribute-encoded and the name is HTML-encoded before output.
                // A blank padding row yields an empty href and empty link text, with the icon link
                // to EditMyCustom.aspx still shown.
                retStr += "<li><a href=EditMyCustom.aspx target=_blank><img border=0px src='../App_Themes/" + theme + "/lo_icon12.gif' border=0></a><a class=link1o target=_blank   href=\"" + HttpUtility.HtmlAttributeEncode(dr["url"].ToString()) + "\">" + HttpUtility.HtmlEncode(dr["name"].ToString()) + "</a></li>";
            }

        }
        return retStr;
    }

    /// <summary>
    /// Renders the single newest news item (highest itemid) that has a non-empty title image as a
    /// dl block with title, image and intro; returns an empty string when no such item exists.
    /// </summary>
    public static string TopImgNews()
    {
        DataTable dt   = DBHelper.Instance.ExeDataSet("select top 1 catid,itemid,moduleid,tabid,title,titleimg,intro from v_news where titleimg<>'' order by itemid desc").Tables[0];
        if (dt.Rows.Count > 0)
        {
            string retVal = " <dl class=\"clearfix codestick\">";
            // The detail link carries tabid, mid (moduleid), newscatid (catid) and itemid; the
            // same query string is rebuilt for the trailing details link in the intro.
            retVal += "<dt class=title><a href=news_detail.aspx?tabid=" + dt.Rows[0]["tabid"] + "&mid=" + dt.Rows[0]["moduleid"] + "&newscatid=" + dt.Rows[0]["catid"] + "&itemid=" + dt.Rows[0]["itemid"] + ">" + dt.Rows[0]["title"].ToString() + "</a></dt>";
            retVal += "<dd class=image><img src='" + dt.Rows[0]["titleimg"].ToString() + "'  /></dd>";
            retVal +="<dd class=intro>";
            retVal += dt.Rows[0]["intro"].ToString();
            retVal +="<a href=news_detail.aspx?tabid=" + dt.Rows[0]["tabid"] + "&mid=" + dt.Rows[0]["moduleid"] + "&newscatid=" + dt.Rows[0]["catid"] + "&itemid=" + dt.Rows[0]["itemid"] + ">详情&raquo;</a>";
            retVal += "</dd>";
            retVal += "</dl>";
            return retVal;
        }
        else return "";
    }
    /// <summary>
    /// 获取置顶公告
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetFixAnnounce(int count)
    {

        StringBuilder sb = new StringBuilder();
        // Announcements are sorted by istop descending, so rows with a higher istop value come
        // first; the order among rows with equal istop is left to the database. Each row links to
        // announce_detail.aspx with itemid, mid, tabid and announcecatid.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " itemid, title,moduleid ,tabid,catid from  v_Announcements  order by  istop desc ");
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["title"].ToString();
            sb.Append("<li><a href=announce_detail.aspx?itemid=" + dr["itemid"].ToString() + "&mid=" + dr["moduleid"].ToString() + "&tabid=" + dr["tabid"].ToString() + "&announcecatid=" + dr["catid"].ToString() + " target=_blank>" + title + "</a></li>");
        }
        return sb.ToString();

    }
    /// <summary>
    /// 获取公告排行
    /// </summary>
    /// <returns></returns>
    public static string GetRankAnnounce(int count, string types)
    {

        StringBuilder sb = new StringBuilder();
        // The types argument is filtered and used as the sort column, always in descending order,
        // so passing "click" ranks by clicks. Every item links to searchannounce.aspx rather than
        // to the individual announcement.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " * from  v_Announcements  order by " + SafeOrderBy(types) + " desc ");
        int i = 1;
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["title"].ToString();
            // The counter starts at 1 and goes into both the EM class (t-1, t-2, ...) and its
            // text, so styles can target each rank position.
            sb.Append("<li><EM class=t-" + i + ">" + i + "</EM> <a href='searchannounce.aspx'  target=_blank>" + title + "</a></li>");
            i++;
        }
        return sb.ToString();

    }
    /// <summary>
    /// 获取公告投诉部门
    /// </summary>
    /// <returns></returns>
    public static string GetAnnounceDept()
    {

        StringBuilder sb = new StringBuilder();
        // Outputs one anchor per row of v_announcedept, using releasedepartment as the text;
        // anchors are appended back to back with no li or separator, and all of them point to
        // searchannounce.aspx.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT * from  v_announcedept  ");
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["releasedepartment"].ToString();
            sb.Append("<a href='searchannounce.aspx'  target=_blank>" + title + "</a>");
        }
        return sb.ToString();

    }
    /// <summary>
    /// Renders only the newest announcement by itemid as two li elements: a bold title link and a
    /// second item with the intro followed by a "more" link; returns "" when the view has no rows.
    /// </summary>
    public static string TopAnnounce()
    {
        DataTable dt = DBHelper.Instance.ExeDataSet("select top 1 *  from v_Announcements  order by itemid desc").Tables[0];
        if (dt.Rows.Count > 0)
        {
            string tmp = ""; string retVal;
            // The detail URL is built once and reused for both the title link and the more link,
            // so the two always point to the same item.
            tmp = "announce_detail.aspx?itemid=" + dt.Rows[0]["itemid"].ToString() + "&mid=" + dt.Rows[0]["moduleid"].ToString() + "&tabid=" + dt.Rows[0]["tabid"].ToString() + "&announcecatid=" + dt.Rows[0]["catid"].ToString();
            retVal = "  \r\n                            <li  class=topAnnounce><a href=" + tmp + " target=_blank  class=link12redbold>" + dt.Rows[0]["title"].ToString() + "</a></li>\r\n                           <li><span  >" + dt.Rows[0]["intro"].ToString() + "</span><a href=" + tmp + " target=_blank class=link12red>【更多】</a></li>";
            return retVal;
        }
        else return "";
    }

    /// <summary>
    /// Renders the newest count announcements by itemid, each as a numbered li holding an em rank
    /// marker, an h4 title link and an intro div.
    /// </summary>
    public static string TopAnnounce(int count)
    {
        int i = 1;
        DataTable dt = DBHelper.Instance.ExeDataSet("select top " + count + " *  from v_Announcements  order by itemid desc").Tables[0];
        string retVal = "";
        string tmpUrl = "";
        StringBuilder sb = new StringBuilder();
        foreach (DataRow dr in dt.Rows)
        {
            retVal = "";
            tmpUrl = "announce_detail.aspx?itemid=" + dr["itemid"].ToString() + "&mid=" + dr["moduleid"].ToString() + "&tabid=" + dr["tabid"].ToString() + "&announcecatid=" + dr["catid"].ToString();
            // The rank counter i feeds the em class n1, n2, ... and its text; it advances once per
            // row.
            retVal = "<li> <em class=n" + i + ">" + i + "</em>";
            retVal += "<h4><a href=" + tmpUrl + " target=_blank>" + dr["title"] + "</a></h4>";
            retVal += "<div class=announceintro>" + dr["intro"].ToString() + "</div></li>";
            i++;
            sb.Append(retVal);
        }
        return sb.ToString();
    }
    /// <summary>
    /// Same markup as TopAnnounce(count), with an optional category filter; "" or "0" means all
    /// categories, otherwise the filtered id list restricts catid.
    /// </summary>
    public static string TopAnnounce(int count,string announceCatids)
    {
        int i = 1;
        string sql = "";
        if(announceCatids == "" || announceCatids=="0")
        {
            sql  = "select top " + count + " *  from v_Announcements     order by itemid desc";
        }
        else
        {
            // Unlike the tree-id query in GetPageDocFormDB, the ids here go into the IN list
            // without surrounding quotes, so "3,5" selects catid 3 and catid 5.
            sql  = "select top " + count + " *  from v_Announcements where catid in ("+SafeIdList(announceCatids)+") order by itemid desc";
        }

        DataTable dt = DBHelper.Instance.ExeDataSet(sql).Tables[0];
        string retVal = "";
        string tmpUrl = "";
        StringBuilder sb = new StringBuilder();
        foreach (DataRow dr in dt.Rows)
        {
            retVal = "";
            tmpUrl = "announce_detail.aspx?itemid=" + dr["itemid"].ToString() + "&mid=" + dr["moduleid"].ToString() + "&tabid=" + dr["tabid"].ToString() + "&announcecatid=" + dr["catid"].ToString();
            retVal = "<li> <em class=n" + i + ">" + i + "</em>";
            retVal += "<h4><a href=" + tmpUrl + " target=_blank>" + dr["title"] + "</a></h4>";
            retVal += "<div class=announceintro>" + dr["intro"].ToString() + "</div></li>";
            i++;
            sb.Append(retVal);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Start of the GetAnnounce overload chain. Defaults applied along the way are count 10, catids
    /// "0" (no filter), orderby "itemid", showclass true, showdate false, shownew false and theme
    /// "".
    /// </summary>
    public static string GetAnnounce()
    {
        return GetAnnounce(10);
    }
    public static string GetAnnounce(int count)
    {
        return GetAnnounce(count, "0");
    }
    public static string GetAnnounce(int count, string catids)
    {
        return GetAnnounce(count, catids, "itemid", true);
    }
    public static string GetAnnounce(int count, string catids, string orderby, bool showclass)
    {
        return GetAnnounce(count, catids, orderby, showclass, false);
    }
    /// <summary>
    /// The five-argument overload jumps straight to the seven-argument version, supplying shownew
    /// false and an empty theme.
    /// </summary>
    public static string GetAnnounce(int count, string catids, string orderby, bool showclass, bool showdate)
    {
        return GetAnnounce(count, catids, orderby, showclass, showdate, false,"");
    }
    public static string GetAnnounce(int count, string catids, string orderby, bool showclass, bool showdate, bool shownew)
    {
        return GetAnnounce(count, catids, orderby, showclass, showdate, shownew, "");
    }
    /// <summary>
    /// Full announcement list renderer: builds one query on v_announcements with optional catid
    /// filter and descending sort, then emits one li per row with an optional "new" icon, optional
    /// category link, title link, optional date and optional theme parameter on every link.
    /// </summary>
    public static string GetAnnounce(int count, string catids, string orderby, bool showclass, bool showdate, bool shownew,string theme)
    {
        // An empty sort expression falls back to itemid, so the newest items come first by
        // default.
        if (orderby == "")
        {
            orderby = "itemid";
        }

        string tabid = "";
        string moduleid = "";
        string newscatid = "";
        string itemid = "";
        string displayDate = "";


        string pluginTarget = "announce_detail.aspx?tabid={0}&mid={1}&announcecatid={2}&itemid={3}";
        string categoryTarget = "default.aspx?tabid={0}&announcecatid={1}";

        // The always-true "where 0=0" lets the category branch below append "and catid IN (...)"
        // without checking whether a WHERE clause already exists. createdate is aliased to adddate
        // so that the row handling matches the news and page renderers.
        string pluginSQLTemplate = " select top {0} itemid,tabid,title, catname,moduleid,catid,createdate as adddate  " + "FROM v_announcements  where 0=0 ";


        //输出结果
        string resultURL = "";//调入文章链接
        string resultCatURL = "";//目录链接
        string resultTitle = ""; //文章标题
        string resultCatName = "";

        string sql = "";
        string isnewtip = ""; //是否最新



        StringBuilder sb = new StringBuilder();
        // 构建单个插件SQL语名
        if (catids == "0")
        {
            // Only the exact string "0" skips the category filter; an empty string takes the other
            // branch.
            sql = string.Format(pluginSQLTemplate, count) + "  order by " + SafeOrderBy(orderby) + " desc ";

        }
        else
        {
            sql = string.Format(pluginSQLTemplate, count) + " and catid IN (" + SafeIdList(catids) + ")  order by " + SafeOrderBy(orderby) + " desc ";
        }

        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            isnewtip = "";
            if (shownew)
            {

                // An item counts as new when it was added within the last two days. Example: if
                // now is day 10 at 12:00, the cut-off is day 8 at 12:00; an item from day 8 at
                // 13:00 gets the icon, one from day 8 at 11:00 does not. DateTime.Parse uses the
                // current culture and throws if adddate is empty or cannot be parsed.
                if (System.DateTime.Now.AddDays(-2) <= System.DateTime.Parse(dr["adddate"].ToString()))
                    isnewtip = "<img src=images/new.gif class=newicon>";
            }

            tabid = dr["tabid"].ToString();
            // The column is selected as moduleid but read as "moduleId"; DataRow lookups fall back
            // to a case-insensitive match, so this finds the same column.
            moduleid = dr["moduleId"].ToString();
            newscatid = dr["catid"].ToString();
            itemid = dr["itemid"].ToString();
            resultTitle = dr["title"].ToString();
            resultCatName = "【" + dr["catname"].ToString() + "】";

            resultURL = string.Format(pluginTarget, tabid, moduleid, newscatid, itemid);
            resultCatURL = string.Format(categoryTarget, tabid, newscatid);

            // The date label is always built, but it is appended only in the showdate branches; it
            // shows month and day only, for example "03-07".
            displayDate = "<label class=newsdt>" + System.DateTime.Parse(dr["adddate"].ToString()).ToString("MM-dd") + "</label>";
            // Layout selection: showclass adds a bracketed category link pointing to default.aspx
            // before the title; a non-empty theme appends &theme=<theme> to each link; showdate
            // appends the date label after the title. The new icon, when set, always comes right
            // after the opening li.
            if (showclass)
            {
                if (string.IsNullOrEmpty(theme))
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");

                        sb.Append(displayDate);
                        sb.Append("</li>");

                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");

                    }
                }
                else
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        // The theme is appended raw to both the category URL and the detail URL,
                        // so the target pages receive it as a query parameter.
                        sb.Append(resultCatURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");

                        sb.Append(displayDate);
                        sb.Append("</li>");

                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");

                    }
                }

            }
            else
            {
                // Without showclass, only the title link is emitted; the category name and its
                // URL, though computed, are not used.
                if (string.IsNullOrEmpty(theme))
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append(displayDate);
                        sb.Append("</li>");
                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");
                    }

                }
                else
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append(displayDate);
                        sb.Append("</li>");
                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");
                    }
                }

            }
           
        }

        // Returns only the li elements; the surrounding ul or ol is left to the caller's markup.
        return sb.ToString();
    }


    /// <summary>
    /// Lists the top count documents by docorder descending as numbered items; every link points to
    /// searchannounce.aspx and shows docname.
    /// </summary>
    public static string GetRankDoc(int count)
    {

        StringBuilder sb = new StringBuilder();
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " * from  v_documents  order by  docorder desc ");
        int i = 1;
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["docname"].ToString();

            sb.Append("<li><EM class=t-" + i + ">" + i + "</EM> <a href='searchannounce.aspx'  target=_blank>" + title + "</a></li>");
            i++;
        }
        return sb.ToString();

    }
    public static string GetDocDept()
    {

        StringBuilder sb = new StringBuilder();
        // distinct ensures each category name appears once, however many documents share it; the
        // anchors are appended with no separators and all point to searchdoc.aspx.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT distinct(categoryname) from  v_documents  ");
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["categoryname"].ToString();
            sb.Append("<a href='searchdoc.aspx'  target=_blank>" + title + "</a>");
        }
        return sb.ToString();

    }
    ///<summary>
    ///获取信息
    ///</summary>
    ///<param name="count"></param>
    ///<returns></returns>
    public static string GetRecDoc(int count)
    {

        StringBuilder sb = new StringBuilder();
        // Same docorder ranking as GetRankDoc but without rank markers; each item links to
        // searchnews.aspx with docname as text.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " itemid, docname,moduleid from  v_documents  order by  docorder desc ");
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["docname"].ToString();
            sb.Append("<li><a href='searchnews.aspx'  target=_blank>" + title + "</a></li>");
        }
        return sb.ToString();

    }
    /// <summary>
    /// GetDocoments chain: defaults are 5 items, moduleids "0" (all modules) and itemid as the sort
    /// column.
    /// </summary>
    public static string GetDocoments()
    {
        return GetDocoments(5);
    }
    public static string GetDocoments(int count)
    {
        return GetDocoments("0", count, "itemid");
    }
    /// <summary>
    /// Lists documents from v_documents, either from every module or only the given modules, sorted
    /// descending by the filtered sort expression.
    /// </summary>
    public static string GetDocoments(string moduleids, int count, string orderby)
    {
        StringBuilder sb = new StringBuilder();
        string title = "文档中心";
        DataSet ds;
        // "0" is the only value that skips the module filter; any other text is filtered to an id
        // list for moduleid IN (...).
        if (moduleids == "0")
        {
            ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " itemid, categoryname,moduleid,docname,catname,path,click,ext,contentsize  FROM v_documents    order by " + SafeOrderBy(orderby) + " desc ");
        }
        else
        {
            ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + "  itemid, categoryname,moduleid,docname, catname,path,click,ext,contentsize  FROM v_documents  WHERE   moduleid IN (" + SafeIdList(moduleids) + ")  order by " + SafeOrderBy(orderby) + " desc ");
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // Each item shows the catname in brackets as a link to "#" and the document name as a
            // link to the stored path, opening in a new window.
            sb.Append(" \r\n    <li>          <a class=\"link12ls\" href=#>【" + dr["catname"] + "】</a>\r\n                  <a class=\"link12ls\" href=\"" + dr["path"].ToString() + "\" target=_blank>" + dr["docname"]);
            sb.Append("</a></li>");
        }
        return sb.ToString();
    }
    ///<summary>
    ///论坛
    ///</summary>
    ///<param name="count"></param>
    ///<returns></returns>
    public static string GetForumsReply(int count)
    {

        StringBuilder sb = new StringBuilder();
        // The most recently replied forum topics come first, by lastreplydate descending; each
        // links to forumdetail.aspx with the topic title.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " *  FROM  v_forumsshort   order by  lastreplydate  desc ");
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["title"].ToString();
            sb.Append("<li><a href='forumdetail.aspx'  target=_blank>" + title + "</a></li>");
        }
        return sb.ToString();

    }
    /// <summary>
    /// 获取点击排行
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetRankForums(int count)
    {

        StringBuilder sb = new StringBuilder();
        // Forum topics ranked by click count, numbered from 1 with EM class t-<rank>; the links
        // point to searchnews.aspx.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " * from  v_forumsshort  order by click desc ");
        int i = 1;
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["title"].ToString();

            sb.Append("<li><EM class=t-" + i + ">" + i + "</EM> <a href='searchnews.aspx'  target=_blank>" + title + "</a></li>");
            i++;
        }
        return sb.ToString();

    }

    /// <summary>
    /// Renders the newest forum topics by id inside its own ul, each with a month-day date, a
    /// bracketed menuname link and the title link, plus a new icon for recent topics.
    /// </summary>
    public static string GetNewestForums(int count)
    {

        StringBuilder sb = new StringBuilder();
        string title = "最新主题";
        sb.Append(" <ul class=\"leastdownload-list\">");
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " *  FROM  v_forumsshort   order by  id  desc ");
        DateTime dt;
        bool isnew;
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            dt = DateTime.Parse(dr["createdate"].ToString());
            isnew = false;
            // This test is strict: a topic created exactly two days before now is not marked new,
            // whereas the list renderers that use "<=" do mark it.
            if (dt > DateTime.Now.AddDays(-2))
            {
                isnew = true;
            }

            // The new icon is appended after the title text but before the closing anchor, so it
            // sits inside the title link.
            sb.Append("\r\n    <li> <span class='date'>" + dt.ToString("MM-dd") + "</span>\r\n                            <a class='cate' href=newslist.aspx target='_blank'>[" + dr["menuname"] + "]</a>\r\n                            <a class='title' href=newsdetail.aspx target=_blank>" + dr["title"]);
            if (isnew)
            {
                sb.Append("<img src=images/new.gif >");
            }
            sb.Append("</a></li>");

        }
        sb.Append("</ul>");
        return sb.ToString();

    }


    public static string GetTextLink(int count)
    {
        return "";
    }
    public static string GetImgLink(int count)
    {
        return "";
    }

    public static string GetTag(int count)
    {
        return "";
    }



    /// <summary>
    /// 获取新闻评论排行
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetRemarkRankNews(int count)
    {
        StringBuilder sb = new StringBuilder();
        // Ranks news by remarkcounts descending and shows littletitle rather than title; each link
        // points to searchnews.aspx.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " catid,moduleid,catname,littletitle from  v_news  order by remarkcounts desc ");
        int i = 1;
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["littletitle"].ToString();

            sb.Append("<li> <a href='searchnews.aspx'  target=_blank>" + title + "</a></li>");
            i++;
        }
        return sb.ToString();

    }
    /// <summary>
    /// 获取新闻获取点击排行
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetRankNews(int count)
    {
        StringBuilder sb = new StringBuilder();
        // News ranked by click count descending, numbered from 1 with EM class t-<rank>.
        DataSet ds = DBHelper.Instance.ExeDataSet(" SELECT  top " + count + " * from  v_news  order by click desc ");
        int i = 1;
        string title = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            title = dr["title"].ToString();

            sb.Append("<li><EM class=t-" + i + ">" + i + "</EM> <a href='searchnews.aspx'  target=_blank>" + title + "</a></li>");
            i++;
        }
        return sb.ToString();

    }
    /// <summary>
    /// 获取新闻
    /// </summary>
    /// <returns></returns>
    public static string GetNews()
    {
        // Start of the GetNews overload chain, which applies the same defaults as GetAnnounce: 10
        // items, catids "0", orderby "itemid", showclass true, then showdate false, shownew false
        // and theme "".
        return GetNews(10);
    }

    /// <summary>
    /// 获取新闻
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetNews(int count)
    {
        return GetNews(count, "0");
    }



    /// <summary>
    /// 获取新闻
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetNews(int count, string catids)
    {
        return GetNews(count, catids, "itemid", true);
    }


    /// <summary>
    /// 获取新闻
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetNews(int count, string catids, string orderby, bool showclass)
    {
        return GetNews(count, catids, orderby, showclass, false);
    }
    /// <summary>
    /// 获取新闻
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetNews(int count, string catids, string orderby, bool showclass, bool showdate)
    {
        return GetNews(count, catids, orderby, showclass, showdate, false,"");
    }
    /// <summary>
    /// 获取新闻
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetNews(int count, string catids, string orderby, bool showclass, bool showdate, bool shownew)
    {
        return GetNews(count, catids, orderby, showclass, showdate, shownew, "");
    }
    /// <summary>
    /// 获取新闻
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetNews(int count, string catids, string orderby, bool showclass, bool showdate, bool shownew,string theme)
    {
        // Full news list renderer: same flow and eight layouts as the full GetAnnounce, but reads
        // v_news, links to news_detail.aspx with newscatid, and wraps the date in a span instead
        // of a label.
        if (orderby == "")
        {
            orderby = "itemid";
        }

        string tabid = "";
        string moduleid = "";
        string newscatid = "";
        string itemid = "";
        string displayDate = "";
      

        string pluginTarget = "news_detail.aspx?tabid={0}&mid={1}&newscatid={2}&itemid={3}";
        string categoryTarget = "default.aspx?tabid={0}&newscatid={1}";

        // The template already has "where isdeleted=0", so deleted news is always excluded and the
        // category branch can append "and catid IN (...)".
        string pluginSQLTemplate = " select top {0} itemid,tabid,title, catname,moduleid,catid,adddate,littletitle  "+ "FROM v_news  where isdeleted=0 ";

        
        //输出结果
        string resultURL = "";//调入文章链接
        string resultCatURL = "";//目录链接
        string resultTitle = ""; //文章标题
        string resultCatName = "";

        string sql = "";
        string isnewtip = ""; //是否最新



        StringBuilder sb = new StringBuilder();
        // 构建单个插件SQL语名
        if (catids == "0")
        {
            sql = string.Format(pluginSQLTemplate, count)  + "  order by " + SafeOrderBy(orderby) + " desc ";

        }
        else
        {
            // The catid filter is applied only when catids is not exactly "0"; the sort expression
            // is filtered and always sorted descending.
            sql = string.Format(pluginSQLTemplate, count) + " and catid IN (" + SafeIdList(catids) + ")  order by " + SafeOrderBy(orderby) + " desc ";
        }

        DataSet ds = DBHelper.Instance.ExeDataSet(sql );
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            isnewtip = "";
            if (shownew)
            {

                // Same two-day rule as in GetAnnounce: adddate at or after now minus two days
                // shows the new icon.
                if (System.DateTime.Now.AddDays(-2) <= System.DateTime.Parse(dr["adddate"].ToString()))
                    isnewtip = "<img src=images/new.gif class=newicon>";
            }

            tabid = dr["tabid"].ToString();
            moduleid = dr["moduleId"].ToString();
            newscatid = dr["catid"].ToString();
            itemid = dr["itemid"].ToString();
            resultTitle = dr["title"].ToString();
            resultCatName = "【" + dr["catname"].ToString() + "】";

            resultURL = string.Format(pluginTarget, tabid, moduleid, newscatid, itemid);
            resultCatURL = string.Format(categoryTarget, tabid, newscatid);

            // A span with class newsdt is used here, where the announcement and page renderers use
            // a label with the same class.
            displayDate = "<span class=newsdt>" + System.DateTime.Parse(dr["adddate"].ToString()).ToString("MM-dd") + "</span>";
            // The branch order matches GetAnnounce: showclass decides whether the category link
            // comes first, theme decides whether &theme= is added to every link, showdate decides
            // whether the date follows the title.
            if (showclass)
            {
                if (string.IsNullOrEmpty(theme))
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");

                        sb.Append(displayDate);
                        sb.Append("</li>");

                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");

                    }
                }
                else
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");

                        sb.Append(displayDate);
                        sb.Append("</li>");

                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");

                    }
                }

            }
            else
            {
                if (string.IsNullOrEmpty(theme))
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append(displayDate);
                        sb.Append("</li>");
                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");
                    }

                }
                else
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append(displayDate);
                        sb.Append("</li>");
                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");
                    }
                }

            }
           
        }

        return sb.ToString();
    }

    /// <summary>
    /// Loads an RSS feed from the URL and inserts up to count items, title and link, into
    /// extdata_rss_cache. It returns false only when loading or parsing the feed throws; otherwise
    /// it returns true, even when the feed has no items. It only adds rows and never clears the
    /// table.
    /// </summary>
    public static bool FetchRssIntoDb(string rssurl, int count)
    {
        RssDocument doc = new RssDocument();
        try
        {
            // new Uri throws for a malformed address; that exception is caught together with load
            // failures, and the method returns before any connection is opened.
            doc = RssDocument.Load(new Uri(rssurl));
        }
        catch (Exception)
        {
            return false;
        }
        // SelectItems is asked for at most count items; the enumerator is walked manually below.
        IEnumerable rowView = doc.SelectItems(count);
        IEnumerator enu = rowView.GetEnumerator();

        string dbconstr = Helper.GetCon(); 
        SqlConnection conn = new SqlConnection(dbconstr);
        // One command and one connection are reused for every insert, with the connection opened
        // once before the loop and closed after it.
        SqlCommand cmd = new SqlCommand();
        cmd.Connection = conn;
        conn.Open();

        while (enu.MoveNext())
        {

            // Each enumerated item is cast to DataRowView, and the title and link columns are read
            // as strings.
            DataRowView row = (DataRowView)enu.Current;
            string title = row["title"].ToString();
            string link = row["link"].ToString();

            cmd.Parameters.AddWithValue("@title", title);
            cmd.Parameters.AddWithValue("@link", link);
            cmd.CommandText = " insert into extdata_rss_cache(title,link) values(@title,@link) ";

            cmd.ExecuteNonQuery();
            // Clearing the parameters after each insert is required: without it the next
            // AddWithValue calls would add a second @title and @link to the same command.
            cmd.Parameters.Clear();
        }
        conn.Close();
        return true;
    }

    /// <summary>
    /// Returns up to count feed items as li links. The rows are kept in the ASP.NET cache under the
    /// feed URL; on a cache miss the shared cache table is emptied, refilled from the feed and read
    /// back.
    /// </summary>
    public static string GetRssByUrl(string rssurl, int count)
    {


        StringBuilder sb = new StringBuilder();
        string cachename = rssurl;
        // If the shared table is empty, the feed is fetched into it first. On a cold start this
        // fetch is followed by the truncate and second fetch below, so only the second set of rows
        // remains.
        object myitemCount = DBHelper.Instance.ExeScalar(" select count(*) from extdata_rss_cache ");
        if (myitemCount.ToString() == "0")
            FetchRssIntoDb(rssurl, count);

        string sql = " select top " + count + " title, link from extdata_rss_cache ";
        // A DataSet found in the ASP.NET cache for this URL is used as is, so count only has an
        // effect when the cache entry is created; later calls with a different count get the same
        // rows.
        DataSet ds = HttpContext.Current.Cache[cachename] as DataSet;
        if (ds == null)
        {
            // The truncate clears rows from every feed, because the table has no URL column;
            // DataSets already cached for other URLs are not affected, since they are held in
            // memory. If the fetch then fails, the table stays empty and an empty DataSet is
            // cached.
            DBHelper.Instance.ExeNonquery("truncate table extdata_rss_cache");
            FetchRssIntoDb(rssurl, count);
            ds = DBHelper.Instance.ExeDataSet(sql);
            // Insert with only a key and value sets no expiration, so the entry stays until the
            // cache itself removes it.
            HttpContext.Current.Cache.Insert(cachename, ds);
        }
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // The stored link becomes the unquoted href and the title the link text; each item
            // opens in a new window.
            sb.Append("<li><a class=\"link12ls\" target=_blank  href=" + dr["link"].ToString() + ">" + dr["title"] + "</a></li>");
        }
        return sb.ToString();
       
    }

    /// <summary>
    /// 获取电子杂志
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    public static string GetEmag(string treeid,int count)
    {
        // Renders the newest count page-form rows of one tree, by id descending, as a list of
        // small tables with image, title and intro. The filtered treeid is compared with = rather
        // than IN, so it should hold a single id.
        string sql =" select top " + count + " * from portal_pageform where treeid="+SafeIdList(treeid)+"  order by id desc  ";
        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        string formaturl = "";
        string retformat = "";
        retformat = "<ul>";
        // Verbatim template: {0} is the target URL, used for both the image link and the title
        // link; {1} is the image source; {2} is the title; {3} is the intro text.
        string liformat = @"<li>

     <table>
      <tr>
      <td>
        <a target=_blank href={0} class=emaglink><img src={1}></a>
      </td>
      <td>
      <div><a href={0} target=_blank class=emagtitle>{2}</a></div>
      <div class=emagintro> {3} </div>
      </td>
      </tr>
     </table>

     </li>";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            // A non-empty titlelink replaces the internal detail page, so an entry can point
            // elsewhere; otherwise the link goes to PageFormDetail.aspx with id, treeid and mid
            // from the row.
            if (dr["titlelink"].ToString() != "")
            {
                formaturl = dr["titlelink"].ToString();


            }
            else
            {
                formaturl = "PageFormDetail.aspx?id=" + dr["id"] + "&treeid=" + dr["treeid"] + "&mid=" + dr["mid"];


            }
            
           // string.Format converts each column value to text; a DBNull value formats as an empty
           // string.
           retformat +=string.Format(liformat, formaturl,dr["titleimg"],dr["title"],dr["intro"]) ;
            

        }
        retformat += "</ul>";
        return retformat;

    }

    /// <summary>
    /// 获取页面表单类型
    /// </summary>
    /// <returns></returns>
    public static string GetPageForm()
    {
        // Start of the GetPageForm overload chain: 10 items, treeids "0", orderby "itemid",
        // showclass true, then showdate false, shownew false and theme "".
        return GetPageForm(10);
    }

    /// <summary>
    /// 获取页面表单类型
    /// </summary>
    /// <returns></returns>
    public static string GetPageForm(int count)
    {
        return GetPageForm(count, "0");
    }



    /// <summary>
    /// 获取页面表单类型
    /// </summary>
    /// <returns></returns>
    public static string GetPageForm(int count, string treeids)
    {
        return GetPageForm(count, treeids, "itemid", true);
    }


    /// <summary>
    /// 获取页面表单类型
    /// </summary>
    /// <returns></returns>
    public static string GetPageForm(int count, string treeids, string orderby, bool showclass)
    {
        return GetPageForm(count, treeids, orderby, showclass, false);
    }
    /// <summary>
    /// 获取页面表单类型
    /// </summary>
    /// <returns></returns>
    public static string GetPageForm(int count, string treeids, string orderby, bool showclass, bool showdate)
    {
        return GetPageForm(count, treeids, orderby, showclass, showdate, false, "");
    }
    /// <summary>
    /// 获取页面表单类型
    /// </summary>
    /// <returns></returns>
    public static string GetPageForm(int count, string treeids, string orderby, bool showclass, bool showdate, bool shownew)
    {
        return GetPageForm(count, treeids, orderby, showclass, showdate, shownew, "");
    }
    /// <summary>
    /// 获取页面表单类型
    /// </summary>
    /// <returns></returns>
    public static string GetPageForm(int count, string treeids, string orderby, bool showclass, bool showdate, bool shownew,string theme)
    {
        // Full page-form list renderer: same flow and layouts as the full GetAnnounce, but it
        // reads public, non-deleted portal_pageform rows joined to their page in portal_pages and
        // links to pageformdetail.aspx.
        if (orderby == "")
        {
            // The empty-sort fallback is table-qualified, because after the join an unqualified id
            // could refer to either table; the spaces survive SafeOrderBy.
            orderby = " portal_pageform.id ";
        }
        string tmptreeids = treeids;
        string tabid = "";
        string moduleid = "";
        string newscatid = "";
        string itemid = "";
        string displayDate = "";
      

        string pluginTarget = "pageformdetail.aspx?tabid={0}&mid={1}&treeid={2}&id={3}";
        string categoryTarget = "default.aspx?tabid={0}&treeid={1}";

        // The join renames columns to the names the row loop expects: the form id becomes itemid,
        // pagename becomes catname and the page id becomes catid, so catid here is the tree id the
        // form belongs to.
        string pluginSQLTemplate = @" 
         SELECT top {0} 
  portal_pageform.id as itemid,
  tabid, 
  title,
  pagename as catname,
  moduleid,
  portal_pages.id as catid, 
  createdate as adddate 
  
  FROM   portal_pageform  inner join portal_pages 
  on  portal_pageform.treeid=portal_pages.id  where isdelete=0  and ispublic=1 ";


        //输出结果
        string resultURL = "";//调入文章链接
        string resultCatURL = "";//目录链接
        string resultTitle = ""; //文章标题
        string resultCatName = "";

        string sql = "";
        string isnewtip = ""; //是否最新



        StringBuilder sb = new StringBuilder();
        // 构建单个插件SQL语名
        if (tmptreeids == "0")
        {
            sql = string.Format(pluginSQLTemplate, count) + "  order by " + SafeOrderBy(orderby) + " desc ";

        }
        else
        {
            // With treeids other than "0", only forms whose treeid is in the filtered list are
            // returned, which matches catid because of the join condition.
            sql = string.Format(pluginSQLTemplate, count) + " and treeid IN (" + SafeIdList(tmptreeids) + ")  order by " + SafeOrderBy(orderby) + " desc ";
        }

        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            isnewtip = "";
            if (shownew)
            {

                if (System.DateTime.Now.AddDays(-2) <= System.DateTime.Parse(dr["adddate"].ToString()))
                    isnewtip = "<img src=images/new.gif class=newicon>";
            }

            tabid = dr["tabid"].ToString();
            moduleid = dr["moduleId"].ToString();
            newscatid = dr["catid"].ToString();
            itemid = dr["itemid"].ToString();
            resultTitle = dr["title"].ToString();
            resultCatName = "【" + dr["catname"].ToString() + "】";

            // The detail link passes the page id as treeid and the form id as id; the category
            // link opens default.aspx on that page's tab and tree.
            resultURL = string.Format(pluginTarget, tabid, moduleid, newscatid, itemid);
            resultCatURL = string.Format(categoryTarget, tabid, newscatid);

            // The date label uses the same MM-dd format and two-day new rule as the other list
            // renderers.
            displayDate = "<label class=newsdt>" + System.DateTime.Parse(dr["adddate"].ToString()).ToString("MM-dd") + "</label>";
            if (showclass)
            {
                if (string.IsNullOrEmpty(theme))
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");

                        sb.Append(displayDate);
                        sb.Append("</li>");

                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");

                    }
                }
                else
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");

                        sb.Append(displayDate);
                        sb.Append("</li>");

                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");

                    }
                }

            }
            else
            {
                if (string.IsNullOrEmpty(theme))
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append(displayDate);
                        sb.Append("</li>");
                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");
                    }

                }
                else
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append(displayDate);
                        sb.Append("</li>");
                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");
                    }
                }

            }
           
        }


        

        return sb.ToString();
    }


 /// <summary>
    /// 获取栏目文档
    /// </summary>
    /// <returns></returns>
    public static string GetSubDoc(int count, string treeid)
    {
        // GetSubDoc chain: defaults are an empty sort (which becomes portal_pagedoc.id), showClass
        // false and theme "".
        return GetSubDoc(count, treeid, "");
    }

    /// <summary>
    /// 获取栏目文档
    /// </summary>
    /// <returns></returns>
    public static string GetSubDoc(int count, string treeid, string orderBy)
    {
        return GetSubDoc(count, treeid, orderBy, false, "");
    }

    /// <summary>
    /// Lists public, non-deleted documents of pages joined from portal_pages, each linking to
    /// Binn.ashx for download and, with showClass, to the page that holds it.
    /// </summary>
    public static string GetSubDoc(int count, string treeid, string orderBy, bool showClass,string theme)
    {
        if (orderBy == "")
        {
            orderBy = " portal_pagedoc.id ";
        }
        StringBuilder sb = new StringBuilder();
        DataSet ds;
        // Like the page-form query, the join exposes the document id as itemid, the file name as
        // title, pagename as catname and the page id as catid, plus the guid needed for the
        // download link.
        string sql = @" SELECT top  " + count +"  \r\n  portal_pagedoc.id as itemid,\r\n  tabid, \r\n  filename as title,\r\n  pagename as catname,\r\n  moduleid,\r\n  portal_pages.id as catid, \r\n  createdate as adddate,\r\n  guid  \r\n  FROM  [portal_pagedoc]  inner join portal_pages \r\n  on  portal_pagedoc.treeid=portal_pages.id  where isdelete=0  and ispublic=1  ";
        if (treeid == "0")
        {

            sql += "  order by " + SafeOrderBy(orderBy) + " desc ";
            ds = DBHelper.Instance.ExeDataSet(sql);
        }
        else
        {



            // This filter uses parentid IN (...), not treeid, so the ids passed in select
            // documents whose page has one of these ids as parentid rather than documents attached
            // directly to those pages.
            sql +=" and parentid IN (" + SafeIdList(treeid) + ")  order by " + SafeOrderBy(orderBy) + " desc ";
            ds = DBHelper.Instance.ExeDataSet(sql);
        }
        // The query is executed again here, whichever branch ran, and this result is the one
        // rendered.
        ds = DBHelper.Instance.ExeDataSet(sql);
        bool bTheme = string.IsNullOrEmpty(theme) ? false : true;
        // The download URL carries tabid, mid, guid and the document id, the same shape
        // GetPageTreeDoc builds.
        string formatUrl = "Binn.ashx?tabid={0}&mid={1}&guid={2}&id={3}";
        string myGuid = "";
        string formatLookUrl = "default.aspx?tabid={0}&treeid={1}";
        string myTabId = "";
        string myModuleId = "";
        string myTreeId = "";
        string myCatName = "";
        string myPageName = "";
        string ItemId = "";
        string dUrl = "";
        string lookUrl = "";
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            myTabId = dr["tabid"].ToString();
            myModuleId = dr["moduleid"].ToString();
            myTreeId = dr["catid"].ToString();
           
            myGuid = dr["guid"].ToString();
            myCatName = dr["catname"].ToString();
            myPageName = dr["title"].ToString();
            ItemId = dr["itemid"].ToString();
            dUrl = string.Format(formatUrl, myTabId, myModuleId, myGuid, ItemId);
            lookUrl = string.Format(formatLookUrl, myTabId, myTreeId);
            if (showClass)
            {
                sb.Append(" <li>");
                // The theme test here compares with "" rather than using IsNullOrEmpty, so a null
                // theme takes the themed branch and appends "&theme=" with nothing after it.
                if (theme == "")
                {
                    sb.Append("<a href=" + lookUrl + " target=_blank>【" + myCatName + "】</a>");
                    sb.Append("<a href=" + dUrl + " target=_blank>" + myPageName + "</a>");
                }
                else
                {
                    sb.Append("<a href=" + lookUrl + "&theme=" + theme + " target=_blank>【" + myCatName + "】</a>");
                    sb.Append("<a href=" + dUrl + "&theme=" + theme + " target=_blank>" + myPageName + "</a>");

                }
                
                
                    sb.Append("</li>");
            }
            else
            {
                sb.Append(" <li>");
                if (theme == "")
                {
                    sb.Append("<a href=" + dUrl + " target=_blank>" + myPageName + "</a>");
                }
                else
                {
                    sb.Append("<a href=" + dUrl + "&theme=" + theme + " target=_blank>" + myPageName + "</a>");
                }
                    sb.Append("</li>");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// 获取页面文档
    /// </summary>
    /// <returns></returns>
    public static string GetPageTreeDoc()
    {
        // Start of the GetPageTreeDoc overload chain: 10 items, treeids "0", orderby "itemid",
        // showclass true, then showdate false, shownew false and theme "".
        return GetPageTreeDoc(10);
    }

    /// <summary>
    /// 获取页面文档
    /// </summary>
    /// <returns></returns>
    public static string GetPageTreeDoc(int count)
    {
        return GetPageTreeDoc(count, "0");
    }



    /// <summary>
    /// 获取页面文档
    /// </summary>
    /// <returns></returns>
    public static string GetPageTreeDoc(int count, string treeids)
    {
        return GetPageTreeDoc(count, treeids, "itemid", true);
    }


    /// <summary>
    /// 获取页面文档
    /// </summary>
    /// <returns></returns>
    public static string GetPageTreeDoc(int count, string treeids, string orderby, bool showclass)
    {
        return GetPageTreeDoc(count, treeids, orderby, showclass, false);
    }
    /// <summary>
    /// 获取页面文档
    /// </summary>
    /// <returns></returns>
    public static string GetPageTreeDoc(int count, string treeids, string orderby, bool showclass, bool showdate)
    {
        return GetPageTreeDoc(count, treeids, orderby, showclass, showdate, false, "");
    }
    /// <summary>
    /// 获取页面文档
    /// </summary>
    /// <returns></returns>
    public static string GetPageTreeDoc(int count, string treeids, string orderby, bool showclass, bool showdate, bool shownew)
    {
        return GetPageTreeDoc(count, treeids, orderby, showclass, showdate, shownew, "");
    }
    /// <summary>
    /// 获取页面文档
    /// </summary>
    /// <returns></returns>
    public static string GetPageTreeDoc(int count, string treeids, string orderby, bool showclass, bool showdate, bool shownew,string theme)
    {
        // Full page-document list renderer: same flow and eight layouts as GetPageForm, but it
        // reads portal_pagedoc and links each title to Binn.ashx with the document guid.
        if (orderby == "")
        {
            orderby = " portal_pagedoc.id ";
        }
        string tmptreeids = treeids;
        string tabid = "";
        string moduleid = "";
        string newscatid = "";
        string itemid = "";
        string displayDate = "";

        // The guid placeholder takes the place the tree id holds in the other detail URLs; the
        // category link still uses catid.
        string pluginTarget =  "Binn.ashx?tabid={0}&mid={1}&guid={2}&id={3}";
        string guid = "";
        string categoryTarget = "default.aspx?tabid={0}&treeid={1}";

        string pluginSQLTemplate = @" 
         SELECT top  {0}  
  portal_pagedoc.id as itemid,
  tabid, 
  filename as title,
  pagename as catname,
  moduleid,
  portal_pages.id as catid, 
  createdate as adddate,
  guid
  
  FROM  [portal_pagedoc]  inner join portal_pages 
  on  portal_pagedoc.treeid=portal_pages.id  where isdelete=0  and ispublic=1 ";


        //输出结果
        string resultURL = "";//调入文章链接
        string resultCatURL = "";//目录链接
        string resultTitle = ""; //文章标题
        string resultCatName = "";

        string sql = "";
        string isnewtip = ""; //是否最新



        StringBuilder sb = new StringBuilder();
        // 构建单个插件SQL语名
        if (tmptreeids == "0")
        {
            sql = string.Format(pluginSQLTemplate, count) + "  order by " + SafeOrderBy(orderby) + " desc ";

        }
        else
        {
            // This version filters on treeid, so it lists documents attached directly to the given
            // pages, where GetSubDoc filters on parentid.
            sql = string.Format(pluginSQLTemplate, count) + " and treeid IN (" + SafeIdList(tmptreeids) + ")  order by " + SafeOrderBy(orderby) + " desc ";
        }

        DataSet ds = DBHelper.Instance.ExeDataSet(sql);
        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            isnewtip = "";
            if (shownew)
            {

                if (System.DateTime.Now.AddDays(-2) <= System.DateTime.Parse(dr["adddate"].ToString()))
                    isnewtip = "<img src=images/new.gif class=newicon>";
            }
            guid = dr["guid"].ToString();
            tabid = dr["tabid"].ToString();
            moduleid = dr["moduleId"].ToString();
            newscatid = dr["catid"].ToString();
            itemid = dr["itemid"].ToString();
            resultTitle = dr["title"].ToString();
            resultCatName = "【" + dr["catname"].ToString() + "】";

            // The guid read from the row just above is placed third, matching the tabid, mid,
            // guid, id order of the URL template.
            resultURL = string.Format(pluginTarget, tabid, moduleid,guid, itemid);
            resultCatURL = string.Format(categoryTarget, tabid, newscatid);

            displayDate = "<label class=newsdt>" + System.DateTime.Parse(dr["adddate"].ToString()).ToString("MM-dd") + "</label>";
            if (showclass)
            {
                if (string.IsNullOrEmpty(theme))
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");

                        sb.Append(displayDate);
                        sb.Append("</li>");

                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");

                    }
                }
                else
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");

                        sb.Append(displayDate);
                        sb.Append("</li>");

                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultCatURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultCatName);
                        sb.Append("</a>");

                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");

                    }
                }

            }
            else
            {
                if (string.IsNullOrEmpty(theme))
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append(displayDate);
                        sb.Append("</li>");
                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");
                    }

                }
                else
                {
                    if (showdate)
                    {
                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append(displayDate);
                        sb.Append("</li>");
                    }
                    else
                    {

                        sb.Append("<li>" + isnewtip);
                        sb.Append("<a class=link12ls target=_blank  href=");
                        sb.Append(resultURL + "&theme=" + theme);
                        sb.Append(">");
                        sb.Append(resultTitle);
                        sb.Append("</a>");
                        sb.Append("</li>");
                    }
                }

            }
           
        }

        // As with the other list renderers, only li elements are returned, and an empty result set
        // gives an empty string.
        return sb.ToString();
    }


}
