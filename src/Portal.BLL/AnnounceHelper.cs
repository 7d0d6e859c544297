/*
 * Reads and writes announcement categories and announcements. List reads go through
 * Helper.GetCache under a key built from a prefix, a module or category id and a uid. Single-item
 * reads go straight to DBHelper. Each write runs a parameterized statement through
 * DBHelper.Instance.ExeNonquery, then calls a Refresh method whose key starts with the same
 * prefix. A uid of -1 drops the user filter from the query but is still written into the cache
 * key.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Portal.BLL
{
    public class AnnounceHelper
    {
        //Announce_Category

        public static void RefreshAnnounceCat()
        {
            Helper.Refresh(Cache_Announce_Category);
        }
        /// <summary>
        /// For mid 5 the key is "cache_announce_category__moduleid_5"; the doubled underscore comes
        /// from the prefix ending in "_" and the suffix starting with one.
        /// </summary>
        public static void RefreshAnnounceCat(int mid)
        {
            Helper.Refresh(Cache_Announce_Category + "_moduleid_" + mid);
        }
        public static void RefreshAnnounceList()
        {
            Helper.Refresh(Cache_Announce_List + "_catid_");
        }
        public static void RefreshAnnounceList(int catid)
        {
            Helper.Refresh(Cache_Announce_List + "_catid_" + catid);
        }
        /// <summary>
        /// Prefixes shared by the Get and Refresh methods, so reads and refreshes build their keys
        /// from the same text.
        /// </summary>
        private static string Cache_Announce_Category = "cache_announce_category_";
        private static string Cache_Announce_List = "cache_announce_list_";
        /// <summary>
        /// Each thread has its own cacheKey and sql, so concurrent Get calls on different threads
        /// do not overwrite each other's values between building and use.
        /// </summary>
        [ThreadStatic]
        private static string cacheKey = "";
        [ThreadStatic]
        private static string sql = "";

        /// <summary>
        /// With moduleid 3 and uid -1 the key is "cache_announce_category__moduleid_3_uid_-1" and
        /// every category in module 3 is selected. With uid 12 the query adds "and uid=12" and the
        /// key adds "_uid_12", so the two results are cached apart.
        /// </summary>
        public static DataSet GetAnnounceCategory(int moduleid, int uid)
        {
            cacheKey = Cache_Announce_Category + "_moduleid_" + moduleid + "_uid_" + uid;
            if (uid == -1)
            {
                sql = " select * from Portal_Announcementscat where moduleid=" + moduleid + " order by orderid asc, id asc   ";
            }
            else
            {
                sql = " select * from Portal_Announcementscat where moduleid=" + moduleid + " and uid=" + uid + " order by orderid asc, catid asc  ";
            }

            // The as cast yields null if the cached object is not a DataSet.
            return Helper.GetCache(cacheKey, sql) as DataSet;
        }
        /// <summary>
        /// Works the same way over v_Announcements and returns summary columns without detail,
        /// sorted by istop descending, then by highest itemid first.
        /// </summary>
        public static DataSet GetAnnounceListByCatid(int catid, int uid)
        {
            cacheKey = Cache_Announce_List + "_catid_" + catid + "_uid_" + uid;
            if (uid == -1)
            {
                sql = "select   itemid, moduleid,uid,createdate,title,intro,releasedepartment,username,istop,tabid from v_Announcements where catid=" + catid + " order by  istop desc, itemid  desc";
            }
            else
            {

                sql = "select   itemid,moduleid,uid,createdate,title,intro,releasedepartment,username,istop,tabid  from v_Announcements where catid=" + catid + " and uid=" + uid + " order by istop desc, itemid desc";
            }


            return Helper.GetCache(cacheKey, sql) as DataSet;
        }
        /// <summary>
        /// Stores the current login name as opusername, then refreshes only this module's category
        /// cache.
        /// </summary>
        public static void AnnounceCategoryInsert(int moduleid, string categoryname, int docorder)
        {
            string opusername = UserHelper.GetLoginName;
            SqlParameter[] spam =
				{
					new SqlParameter("@moduleid", moduleid),
					new SqlParameter("@catname", categoryname),
					new SqlParameter("@orderid", docorder),
                    new SqlParameter("@opusername",opusername)					};
            string sqlstr = @" insert into Portal_Announcementscat (moduleid, catname, orderid,opusername) 
                        values(@moduleid, @catname, @orderid,@opusername)";
            DBHelper.Instance.ExeNonquery(sqlstr, spam);
            AnnounceHelper.RefreshAnnounceCat(moduleid);
        }
        /// <summary>
        /// If ExeNonquery throws, the list refresh for catid is skipped.
        /// </summary>
        public static void InsertAnnounce(int moduleid, int uid, string createdate, string title, string intro, string detail, string releasedepartment, string username, string istop, int catid)
        {
            SqlParameter[] spam =
				{   
					new SqlParameter("@moduleid",moduleid),
                    new SqlParameter("@uid",uid),
                    new SqlParameter("@createdate",createdate),                         
                    new SqlParameter("@title",title),
                    new SqlParameter("@intro",intro),                    
                    new SqlParameter("@detail", detail),
                    new SqlParameter("@releasedepartment", releasedepartment),
                    new SqlParameter("@username", username),
                    new SqlParameter("@istop", istop),
                    new SqlParameter("@catid", catid)
              };
            string sqlstr = @"
insert into portal_announcements(moduleid,uid,createdate,title,intro,detail,releasedepartment,username,istop,catid)
values(@moduleid,@uid,@createdate,@title,@intro,@detail,@releasedepartment,@username,@istop,@catid)
";
            DBHelper.Instance.ExeNonquery(sqlstr, spam);
            AnnounceHelper.RefreshAnnounceList(catid);

        }
        /// <summary>
        /// Matches the row by itemid and sets moduleid, title, createdate, intro, detail,
        /// releasedepartment and istop; catid only picks which list cache to refresh.
        /// </summary>
        public static void UpdateAnnounce(int itemid,int moduleid, int uid, string createdate, string title, string intro, string detail, string releasedepartment, string username, string istop, int catid)
        {
            SqlParameter[] spam =
				{
					new SqlParameter("@itemid",itemid),
                    new SqlParameter("@moduleid",moduleid),
                    new SqlParameter("@uid",uid),
                    new SqlParameter("@createdate",createdate),                         
                    new SqlParameter("@title",title),
                    new SqlParameter("@intro",intro),                    
                    new SqlParameter("@detail", detail),
                    new SqlParameter("@releasedepartment", releasedepartment),
                    new SqlParameter("@username", username),
                    new SqlParameter("@istop", istop)
              };
            string sqlstr = @"

update portal_announcements set moduleid=@moduleid ,title=@title,createdate=@createdate,
intro=@intro,detail=@detail,releasedepartment=@releasedepartment, istop=@istop where itemid=@itemid";
            DBHelper.Instance.ExeNonquery(sqlstr, spam);

            AnnounceHelper.RefreshAnnounceList(catid);
        }
        public static void DeleteAnnounceByItemId(int catid,int itemId)
        {
            // Removes a row only when both catid and itemId match; the refresh runs either way.
            DBHelper.Instance.ExeNonquery(" delete from portal_announcements where catid=" + catid + " and itemid=" + itemId);
            AnnounceHelper.RefreshAnnounceList(catid);
        }
        /// <summary>
        /// Reads straight from Portal_Announcements without the cache, using the same uid -1 rule;
        /// the view is empty when no row matches.
        /// </summary>
        public static System.Data.DataView GetAnnounceByItemId(int catid,int itemId,int uid)
        {
            // This local hides the thread-static sql field, which keeps its last value.
            string sql = "";
            if (uid == -1)
            {
                sql = "select   * from Portal_Announcements where catid=" + catid + "  and itemid=" + itemId + " order by  istop desc, itemid desc";
            }
            else
            {
                sql = "select  * from Portal_Announcements where catid=" + catid + " and uid=" + uid + " and itemid=" + itemId + " order by istop desc, itemid desc";
            }
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            return ds.Tables[0].DefaultView;
        }


    }
}
