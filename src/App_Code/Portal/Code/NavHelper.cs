/*
 * Builds breadcrumb HTML as a run of li elements: a home link, a link to the tab, then the
 * category and, at the third level, the item title. Each builder sends one batch of SELECT
 * statements, one result set per name in a fixed order, and reads the first value of each set.
 * Names are HTML-encoded before they are placed into fixed templates with string.Format, while ids
 * go in as given after passing int.Parse when the SQL was built. BuildLevel2Nav reads through
 * Helper.GetCache under a key built from its arguments; the four-argument BuildLevel3Nav queries
 * DBHelper on every call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Portal.Code
{
    public class NavHelper
    {

        /// <summary>
        /// 根据栏目生成后台
        /// </summary>
        /// <param name="itemid"></param>
        /// <param name="catType"></param>
        /// <returns></returns>
        public static string BuildLevel3Nav(int itemid, string catType)
        {
            return "";
        }

        /// <summary>
        /// 根据栏目 生成二级菜单
        /// </summary>
        /// <param name="tabid"></param>
        /// <param name="catid"></param>
        /// <returns></returns>
        public static string BuildLevel2Nav(string tabid, string catid, string moduleType)
        {
            //加入缓存
            string key = moduleType + "_cssnav_" + tabid + "_" + catid;
            String sql = "";



            // Result set 0 is always the tab name; the switch appends the category lookup that
            // becomes result set 1.
            sql = " select tabname from portal_tabs where tabid=" + int.Parse(tabid) + "; ";
            // Each of the seven listed moduleType values adds the second query; Tables[1] is read
            // below, so moduleType is expected to be one of them.
            switch (moduleType)
            {
                case "news":
                    sql = sql + "    select catname from portal_newscategory where catid=" + int.Parse(catid);
                    break;
                case "announce":
                    sql = sql + "    select catname from  portal_announcementscat where id=" + int.Parse(catid);
                    break;
                case "singlepage":
                    sql = sql + "  select catname from portal_singlepage where itemid=" + int.Parse(catid);
                    break;
                case "photo":
                    sql = sql + "  select catname from portal_photocategory where catid=" + int.Parse(catid);
                    break;
                case "job":
                    sql = sql + "  select catname from portal_jobcat where id=" + int.Parse(catid);
                    break;
                case "msg":
                    sql = sql + "  select catname from portal_messagecat where id=" + int.Parse(catid);
                    break;
                case "doc":
                    sql = sql + "  select catname from portal_documentscat where id=" + int.Parse(catid);
                    break;

            }


            // Helper.GetCache receives both the key and the SQL; for moduleType news, tabid 3 and
            // catid 8 the key is news_cssnav_3_8.
            DataSet ds = Helper.GetCache(key, sql) as System.Data.DataSet;
            string tabName = "";
            string catName = "";
            // An empty result leaves the name blank rather than failing, and any found name is
            // HTML-encoded before it goes into markup.
            if (ds.Tables[0].Rows.Count > 0)
            {
                tabName = HttpUtility.HtmlEncode(ds.Tables[0].Rows[0][0].ToString());
            }

            if (ds.Tables[1].Rows.Count > 0)
            {
                catName = HttpUtility.HtmlEncode(ds.Tables[1].Rows[0][0].ToString());
            }

            // Placeholders are {0} tabid, {1} tab name and {2} category name; tabid 3, tab News
            // and category Sports give a home link, a link to default.aspx?tabid=3 labelled News,
            // and a plain Sports item.
            string pagehead = " <li><a href=../>首页</a></li> <li><a href=default.aspx?tabid={0}>{1}</a></li> <li>{2}</li> ";

            return string.Format(pagehead, tabid, tabName, catName);
        }

        /// <summary>
        /// 根据栏目 生成三级菜单
        /// </summary>
        /// <param name="itemid"></param>
        /// <param name="catType"></param>
        /// <returns></returns>
        public static string BuildLevel3Nav(string tabid, string catid, int itemid, string catType)
        {
            String sql = "";
            String body = "";

            // Every case issues three SELECTs in one batch, returning tab name, category name and
            // item title as result sets 0, 1 and 2, and sets a template whose category link uses a
            // type-specific query key such as newscatid or jobcatid.
            switch (catType)
            {
                case "news":
                    body = "";
                    sql = "";
                    sql = " select tabname from portal_tabs where tabid=" + int.Parse(tabid) + " ";
                    sql = sql + "  select catname from portal_newscategory where catid=" + int.Parse(catid) + " ";
                    sql = sql + "  select title from portal_news   where ItemID=" + itemid;

                    body += " <li><a href=../>首页</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}>{1}</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}&newscatid={2}>{3}</a></li>";
                    body += " <li>{4}</li>";

                    break;
                case "announce":
                    body = "";
                    sql = "";
                    sql = " select tabname from portal_tabs where tabid=" + int.Parse(tabid) + " ";
                    sql = sql + "  select catname from Portal_Announcementscat where id=" + int.Parse(catid) + " ";
                    sql = sql + "  select title from Portal_Announcements   where ItemID=" + itemid;

                    body += " <li><a href=../>首页</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}>{1}</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}&announcecatid={2}>{3}</a></li>";
                    body += " <li>{4}</li>";

                    break;
                case "photo":
                    body = "";
                    sql = "";

                    sql = " select tabname from portal_tabs where tabid=" + int.Parse(tabid) + " ";
                    sql = sql + "  select catname from portal_photocategory where catid=" + int.Parse(catid) + " ";
                    sql = sql + "  select title from portal_photoes   where ItemID=" + itemid;

                    body += " <li><a href=../>首页</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}>{1}</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}&photocatid={2}>{3}</a></li>";
                    body += " <li>{4}</li>";
                    break;
                case "msg":
                    body = "";
                    sql = "";

                    sql = " select tabname from portal_tabs where tabid=" + int.Parse(tabid) + " ";
                    sql = sql + "  select catname from portal_messagecat where id=" + int.Parse(catid) + " ";
                    sql = sql + "  select title from portal_messages   where ItemID=" + itemid;

                    body += " <li><a href=../>首页</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}>{1}</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}&msgcatid={2}>{3}</a></li>";
                    body += " <li>{4}</li>";
                    break;
                case "job":
                    body = "";
                    sql = "";

                    sql = " select tabname from portal_tabs where tabid=" + int.Parse(tabid) + " ";
                    sql = sql + "  select catname from portal_jobcat where id=" + int.Parse(catid) + " ";
                    // The job title is aliased to title so the item lookup below reads the same
                    // column name for every type.
                    sql = sql + "  select jobtitle as title from portal_job   where ItemID=" + itemid;

                    body += " <li><a href=../>首页</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}>{1}</a></li>";
                    body += " <li><a href=default.aspx?tabid={0}&jobcatid={2}>{3}</a></li>";
                    body += " <li>{4}</li>";
                    break;
            }
            // Any other catType, singlepage and doc included, leaves sql empty and yields an empty
            // string.
            if (sql == "")
            {
                return "";
            }
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            string tabName = "";
            string catName = "";
            string itemName = "";
            if (ds.Tables[0].Rows.Count > 0)
            {
                // Columns are read by name here, so each query must return tabname, catname and
                // title.
                tabName = HttpUtility.HtmlEncode(ds.Tables[0].Rows[0]["tabname"].ToString());
            }
            if (ds.Tables[1].Rows.Count > 0)
            {
                catName = HttpUtility.HtmlEncode(ds.Tables[1].Rows[0]["catname"].ToString());
            }
            if (ds.Tables[2].Rows.Count > 0)
            {
                itemName = HttpUtility.HtmlEncode(ds.Tables[2].Rows[0]["title"].ToString());
            }



            // Placeholders are {0} tabid, {1} tab name, {2} catid, {3} category name and {4} item
            // title; for news with tabid 3 and catid 8 the category link is
            // default.aspx?tabid=3&newscatid=8.
            return string.Format(body, tabid, tabName, catid, catName, itemName);
        }
    }
}
