/*
 * Handles document categories and documents in the same way as announcements. List reads use
 * Helper.GetCache under keys built from a prefix, a module or category id and a uid, while
 * single-item reads go straight to DBHelper. Each write runs a parameterized statement and then
 * refreshes the key for the affected module or category. A uid of -1 removes the user filter from
 * the queries. Document rows take their creation time from the database server's getdate() on both
 * insert and update.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Portal.BLL
{
    public class DocHelper
    {
        //Doc_Category

        public static void RefreshDocCat()
        {
            Helper.Refresh(Cache_Doc_Category);
        }
        public static void RefreshDocCat(int mid)
        {
            // mid 4 gives "cache_doc_category__moduleid_4", which is how the category read keys
            // for module 4 begin.
            Helper.Refresh(Cache_Doc_Category + "_moduleid_" + mid);
        }
        public static void RefreshDocList()
        {
            // Passes the list prefix and "_catid_" with no category number after it.
            Helper.Refresh(Cache_Doc_List + "_catid_");
        }
        public static void RefreshDocList(int catid)
        {
            Helper.Refresh(Cache_Doc_List + "_catid_" + catid);
        }
        /// <summary>
        /// Key prefixes used by both the Get methods and the Refresh methods.
        /// </summary>
        private static string Cache_Doc_Category = "cache_doc_category_";
        private static string Cache_Doc_List = "cache_doc_list_";
        /// <summary>
        /// Per-thread scratch values, assigned at the start of each Get call before they are read.
        /// </summary>
        [ThreadStatic]
        private static string cacheKey = "";
        [ThreadStatic]
        private static string sql = "";

        /// <summary>
        /// Returns only id, moduleid and catname, ordered by orderid and then id. With moduleid 4
        /// and uid 9 the key is "cache_doc_category__moduleid_4_uid_9" and the query adds "and
        /// uid=9".
        /// </summary>
        public static DataSet GetDocCategory(int moduleid, int uid)
        {
            cacheKey = Cache_Doc_Category + "_moduleid_" + moduleid + "_uid_" + uid;
            if (uid == -1)
            {
                sql = " select id,moduleid,catname from portal_documentscat where moduleid=" + moduleid + " order by orderid asc, id asc  ";
            }
            else
            {
                sql = " select id,moduleid,catname from portal_documentscat where moduleid=" + moduleid + " and uid=" + uid + " order by orderid asc, id asc  ";
            }

            return Helper.GetCache(cacheKey, sql) as DataSet;
        }
        /// <summary>
        /// Rows come newest itemid first. The uid -1 result and each uid-specific result are stored
        /// under different keys.
        /// </summary>
        public static DataSet GetDocListByCatid(int catid, int uid)
        {
            cacheKey = Cache_Doc_List + "_catid_" + catid + "_uid_" + uid;
            if (uid == -1)
            {
                sql = "select * from Portal_Documents where catid=" + catid + "   order by itemid desc";
            }
            else
            {

                sql = "select   * from Portal_Documents where catid=" + catid + " and uid=" + uid + "  order by itemid desc";
            }


            return Helper.GetCache(cacheKey, sql) as DataSet;
        }
        /// <summary>
        /// The login name is read while the parameter array is built; the module's category cache
        /// is refreshed after the insert.
        /// </summary>
        public static void DocCategoryInsert(int moduleid, string categoryname, int docorder)
        {
            SqlParameter[] spam =
				{
					new SqlParameter("@moduleid",moduleid),
					new SqlParameter("@catname",categoryname),
					new SqlParameter("@orderid",docorder),
                    new SqlParameter("@opusername",UserHelper.GetLoginName)
				};

            string sqlstr = @" insert into portal_documentscat (moduleid, catname, orderid,opusername) 
              values(@moduleid, @catname, @orderid,@opusername)";
            DBHelper.Instance.ExeNonquery(sqlstr, spam);
            DocHelper.RefreshDocCat(moduleid);

        }
        /// <summary>
        /// createdate is not bound: the insert stores getdate() instead, and the caller's docorder
        /// and click are written as given.
        /// </summary>
        public static void InsertDoc(int moduleid, int uid, string createdate, string docname, string contentsize, string ext, string intro, string path, string categoryname, int docorder, int click, string username, int catid)
        {
            SqlParameter[] spam =
				{
					new SqlParameter("@moduleid",moduleid),
                    new SqlParameter("@uid",uid),
                    new SqlParameter("@docname",docname),
                    new SqlParameter("@contentsize",contentsize),                    
                    new SqlParameter("@ext",ext),
                    new SqlParameter("@intro",intro),
                    new SqlParameter("@path",path),
                    new SqlParameter("@categoryname", categoryname),
                    new SqlParameter("@docorder", docorder),
                    new SqlParameter("@click", click),
                    new SqlParameter("@username", username),
                    new SqlParameter("@catid", catid)
              };
            string sqlstr = @"
insert into portal_documents(moduleid,uid,createdate,docname,contentsize,ext,intro,path,categoryname,docorder,click,username,catid)
values(@moduleid,@uid,getdate(),@docname,@contentsize,@ext,@intro,@path,@categoryname,@docorder,@click,@username,@catid)
          ";
            DBHelper.Instance.ExeNonquery(sqlstr, spam);
            DocHelper.RefreshDocList(catid);

        }
        /// <summary>
        /// The contentsize check picks the statement. For "1024" the file columns contentsize, ext
        /// and path are overwritten. For "-1" those three keep their stored values while the other
        /// columns are still updated.
        /// </summary>
        public static void UpdateDoc(int itemid, int moduleid, int uid, string createdate, string docname, string contentsize, string ext, string intro, string path, string categoryname, int docorder, int click, string username, int catid)
        {
            SqlParameter[] spam =
				{
					new SqlParameter("@itemid",itemid),
					new SqlParameter("@moduleid",moduleid),
                    new SqlParameter("@uid",uid),
                    new SqlParameter("@createdate",createdate),
                    new SqlParameter("@docname",docname),
                    new SqlParameter("@path",path),
                    new SqlParameter("@contentsize",contentsize),                    
                    new SqlParameter("@ext",ext),
                    new SqlParameter("@intro",intro),
                    new SqlParameter("@categoryname", categoryname),
                    new SqlParameter("@docorder", docorder),
                    new SqlParameter("@click", click),
                    new SqlParameter("@username", username)
              };
            string sqlstr = "";
            if (contentsize != "-1")
            {
                // Both statements reset createdate to getdate() and choose the row by itemid.
                sqlstr = @"

update portal_documents set moduleid=@moduleid,uid=@uid,createdate=getdate(),docname=@docname,
contentsize=@contentsize,ext=@ext,intro=@intro,path=@path,categoryname=@categoryname,docorder=@docorder
,click=@click,username=@username where itemid=@itemid";
            }
            else
            {
                sqlstr = @"
update portal_documents set moduleid=@moduleid,uid=@uid,createdate=getdate(),docname=@docname,
intro=@intro,categoryname=@categoryname,docorder=@docorder
,click=@click,username=@username where itemid=@itemid";
            }

            DBHelper.Instance.ExeNonquery(sqlstr, spam);
            DocHelper.RefreshDocList(catid);

        }


        /// <summary>
        /// Filters by moduleid rather than catid and bypasses the cache; the returned view is empty
        /// when no row matches.
        /// </summary>
        public static System.Data.DataView GetDocByItemId(int moduleid, int itemId, int uid)
        {
            // This local hides the thread-static sql field, which keeps its last value.
            string sql = "";
            if (uid == -1)
            {
                sql = "select   * from Portal_Documents where moduleid=" + moduleid + "  and itemid=" + itemId;
            }
            else
            {
                sql = "select  * from Portal_Documents where moduleid=" + moduleid + " and uid=" + uid + " and itemid=" + itemId;
            }
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            return ds.Tables[0].DefaultView;
        }
        /// <summary>
        /// Deletes only when catid and itemId both match, then refreshes that category's list cache
        /// even if no row was removed.
        /// </summary>
        public static void DeleteDocByItemId(int catid, int itemId)
        {
            DBHelper.Instance.ExeNonquery(" delete from portal_documents where catid=" + catid + " and  itemid=" + itemId);
            DocHelper.RefreshDocList(catid);
        }
    }
}
