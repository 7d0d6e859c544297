/*
 * Manages single-page content items in portal_singlepage, each tied to a module and optionally to
 * a user id. The category list is read through Helper.GetCache under keys that start with
 * Cache_Single_Category. Full page rows are read straight from the database on every call, and
 * GetSinglePageDetailByItemId narrows those rows in memory. The insert, update and delete methods
 * touch no cache key. RefreshSingleCat is the refresh path for the category keys.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Portal.BLL
{
     /// <summary>
     /// 单页面生成器
     /// </summary>
    public class SinglePageHelper
    {
        /// <summary>
        /// Prefix of every category cache key. GetSingleCategory appends _moduleid_ and _uid_
        /// parts, so module 3 with uid -1 gives cache_single_category__moduleid_3_uid_-1, with a
        /// doubled underscore because the prefix already ends in one.
        /// </summary>
        private static string Cache_Single_Category = "cache_single_category_";

        /// <summary>
        /// Passes only the bare prefix, which every category key begins with, rather than a key for
        /// one module.
        /// </summary>
        public static void RefreshSingleCat()
        {
            Helper.Refresh(Cache_Single_Category);
        }

        /// <summary>
        /// Passes the key text up to the module id, leaving out the uid part, which is the start
        /// shared by the keys of module mid for any uid.
        /// </summary>
        public static void RefreshSingleCat(int mid)
        {
            Helper.Refresh(Cache_Single_Category + "_moduleid_" + mid);
        }

        /// <summary>
        /// Per-thread scratch values written by GetSingleCategory. ThreadStatic gives each thread
        /// its own copy, so requests on other threads cannot overwrite the key or query between
        /// building it and passing it to the cache.
        /// </summary>
        [ThreadStatic]
        static string cacheKey = "";
        [ThreadStatic]
        static string sql = "";

        /// <summary>
        /// 返回类别数据集
        /// </summary>
        /// <param name="moduleid"></param>
        /// <returns></returns>
        public static DataSet GetSingleCategory(int moduleid, int uid)
        {
            cacheKey = Cache_Single_Category + "_moduleid_" + moduleid + "_uid_" + uid;
            
            // A uid of -1 means no owner filter. Rows are ordered by orderid, then by catid, which
            // is the alias of itemid.
            if (uid == -1)
            {
                sql = " select itemid as catid,moduleid,catname from portal_singlepage where moduleid=" + moduleid + " order by orderid asc, catid asc  ";
            }
            else
            {
                sql = " select itemid as catid,moduleid,catname from portal_singlepage where moduleid=" + moduleid + " and uid=" + uid + " order by orderid asc, catid asc  ";
            }
            return Helper.GetCache(cacheKey, sql) as DataSet;
        }
        /// <summary>
        /// 根据模块id和itemId返回这一行数据   
        /// </summary>
        /// <param name="moduleid"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public static DataView GetSinglePageDetailByItemId(int moduleid, int itemId, int uid)
        {
            // Loads every page of the module and filters the fresh DataSet's DefaultView, so the
            // filter affects only this result. An unknown itemId gives an empty view.
            DataSet allData = GetSinglePageByModuleId(moduleid, uid);
            DataView dv = allData.Tables[0].DefaultView;
            dv.RowFilter = "itemId=" + itemId;
            return dv;
        }
        /// <summary>
        /// 删除页面数据
        /// </summary>
        /// <param name="itemid"></param>
        public static void DeleteSinglePage(int itemid)
        {
            // Deletes by item id only and refreshes no cache key.
            string sql = " delete from portal_singlepage where itemid=" + itemid;
            DBHelper.Instance.ExeNonquery(sql);
        }
        /// <summary>
        /// 根据模块ID 返回这个模块对应站点的数据
        /// </summary>
        /// <param name="moduleid"></param>
        /// <returns></returns>
        public static DataSet GetSinglePageByModuleId(int moduleid, int uid)
        {
            DataSet ds = new DataSet();
            string sql;
            // Uses the same uid -1 convention as GetSingleCategory, but this query runs on each
            // call instead of going through the cache.
            if (uid == -1)
            {
                sql = "select * from portal_singlepage where moduleid=" + moduleid
                + " order by orderid asc ";
                ds = DBHelper.Instance.ExeDataSet(sql);
            }
            else
            {
                sql = "select * from portal_singlepage where moduleid=" + moduleid + " and uid=" + uid
                    + " order by orderid asc ";
                ds = DBHelper.Instance.ExeDataSet(sql);
            }
            return ds;
        }

        /// <summary>
        /// 插入单页面
        /// </summary>
        /// <param name="moduleid"></param>
        /// <param name="catname"></param>
        /// <param name="contents"></param>
        /// <param name="createdate"></param>
        /// <param name="username"></param>
        public static void InsertSinglePage(int moduleid,int uid, string catname, string contents, string createdate, string username,int orderid)
        {
            // The createdate column is filled by getdate() on the server. The createdate argument
            // is bound as a parameter but never reaches the row.
            string sql = @" insert into portal_singlepage(moduleid,uid,catname,contents,createdate,username,orderid)
                     values(@moduleid,@uid,@catname,@contents,getdate(),@username,@orderid)";
            SqlParameter[] ps =
           {  
                    new SqlParameter("@moduleid",moduleid),  
                    new SqlParameter("@uid",uid),
                    new SqlParameter("@catname",catname),
                    new SqlParameter("@contents",contents) ,
                    new SqlParameter("@createdate",createdate) ,
                    new SqlParameter("@username",username),
                    new SqlParameter("@orderid",orderid)
            };
            DBHelper.Instance.ExeNonquery(sql, ps);
        }

        public static void UpdateSinglePage(int itemid, int moduleid,int uid, string catname, string contents, string createdate, string username)
        {
            string sql = "";
            SqlParameter[] ps =
            {  
                    new SqlParameter("@moduleid",moduleid),  
                    new SqlParameter("@uid",uid),
                    new SqlParameter("@catname",catname),
                    new SqlParameter("@contents",contents) ,
                    new SqlParameter("@createdate",createdate) ,
                    new SqlParameter("@username",username),
                    new SqlParameter("@itemid",itemid)
            };
           
            // Null or empty contents selects the second statement, which leaves out the contents
            // column, so the stored body is kept. Unlike the insert, both statements write
            // createdate from the argument, and neither changes orderid.
            if (!string.IsNullOrEmpty(contents))
            {
                sql = @" update portal_singlepage set moduleid=@moduleid,uid=@uid,catname=@catname,contents=@contents,createdate=@createdate,username=@username
       where itemid=@itemid";
            }
            else
            {
                sql = @" update portal_singlepage set moduleid=@moduleid,uid=@uid,catname=@catname,createdate=@createdate,username=@username
       where itemid=@itemid";
            }
            DBHelper.Instance.ExeNonquery(sql, ps);
        }
    }
}
