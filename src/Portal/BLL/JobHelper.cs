/*
 * Provides data access for the job and link lists of portal modules: each static method builds SQL
 * against portal_jobcat, portal_job or portal_links and runs it through DBHelper.Instance. Inserts
 * and the two record updates bind values through SqlParameter arrays, while the reads, deletes and
 * the hidden toggle splice integers into the SQL text. A uid of -1 drops the owner filter in every
 * read that takes a uid. Link reads go through Helper.GetCache under keys of the form
 * Links_{moduleid}_uid_{uid}, and each link write then hands Helper.Refresh the
 * Links_{moduleid}_uid_ prefix those keys share.
 */
using System;
using System.Data;
using System.Data.SqlClient;
namespace Portal.BLL
{
    public class JobHelper
    {
        /// <summary>
        /// Adds a category row to a module; orderid sets its place in the ascending order GetJobCat
        /// returns.
        /// </summary>
        public static void JobCategoryInsert(int moduleid, string categoryname, int orderid)
        {
            SqlParameter[] parms = {
                                        new SqlParameter("@moduleid",moduleid),
                                          new SqlParameter("@catname",categoryname),
                                            new SqlParameter("@orderid",orderid)
                                   };
            string sql = " insert into portal_jobcat (moduleid, catname, orderid) values(@moduleid, @catname, @orderid)";
            DBHelper.Instance.ExeNonquery(sql, parms);


        }

        public static DataSet GetJobCat(int moduleid)
        {
            // Returns every column of the module's categories, lowest orderid first.
            return DBHelper.Instance.ExeDataSet(" select * from portal_jobcat where moduleid=" + moduleid + " order by orderid asc ");
        }

        public static string GetMinCatIdByModuleid(int moduleid)
        {
            // MIN over no matching rows yields a single NULL, so a module with no categories
            // reaches the check below as DBNull.
            object v = DBHelper.Instance.ExeScalar(" select min(id) from portal_jobcat  where moduleid=" + moduleid);
            // Both null and DBNull become "0"; for example, a module whose category ids are 7 and
            // 12 returns "7", and one with no categories returns "0".
            if (v == null || v == DBNull.Value)
            {
                return "0";
            }
            else
            {
                return v.ToString();
            }
        }

        /// <summary>
        /// Shared column list for the two job list queries; callers append the FROM, WHERE and
        /// ORDER BY text, and each appended fragment begins with a space.
        /// </summary>
        private static string selectsql = " select catid,itemid,moduleid,uid,username, jobtitle,workplace,showlong,hidden,dept,intro,contactname,email,tel ";
        public static DataSet GetAllJob(string catid, int uid)
        {
            DataSet ds = new DataSet();
            string sql;
            int catidValue;
            // TryParse leaves catidValue at 0 when catid is null or not a number, so "abc" lists
            // the jobs with catid=0 instead of throwing.
            int.TryParse(catid, out catidValue);
            // A uid of -1 means any owner; any other uid limits the list to that user's jobs. Both
            // branches put the highest itemid first.
            if (uid == -1)
            {
                sql = selectsql + " from portal_job where catid=" + catidValue + "      order by itemid desc";
                ds = DBHelper.Instance.ExeDataSet(sql);
            }
            else
            {
                sql = selectsql + " from portal_job where catid=" + catidValue + " and uid=" + uid + "   order by itemid desc";
                ds = DBHelper.Instance.ExeDataSet(sql);
            }
            return ds;
        }

        public static DataSet GetJobsByCatId(string catid, int uid, int hidden)
        {
            DataSet ds = new DataSet();
            string sql;
            int catidValue;
            int.TryParse(catid, out catidValue);
            // Both branches filter on the given hidden value, so every returned row shares one
            // hidden value and the order comes down to highest itemid first; for example, hidden=0
            // returns only the visible jobs.
            if (uid == -1)
            {
                sql = selectsql + " from portal_job where catid=" + catidValue + "  and hidden=" + hidden + " order by hidden asc, itemid desc";
                ds = DBHelper.Instance.ExeDataSet(sql);
            }
            else
            {
                sql = selectsql + " from portal_job where catid=" + catidValue + " and uid=" + uid + " and hidden=" + hidden + " order by itemid desc";
                ds = DBHelper.Instance.ExeDataSet(sql);
            }
            return ds;
        }

        public static void DeleteJobByItemId(int itemId)
        {
            DBHelper.Instance.ExeNonquery(" delete from portal_job where itemid=" + itemId);
        }

        public static void ToggleJobByItemId(int itemId)
        {
            // Reads the current flag as text so it can be compared with "0".
            string s = DBHelper.Instance.ExeScalar(" select hidden from portal_job where itemid=" + itemId).ToString();
            // Any value other than "0" becomes "0", so a stored 0 turns into 1 and a stored 1
            // turns back into 0.
            if (s == "0")
                s = "1";
            else
                s = "0";
            // The new flag is one of the two literals set above, so only 0 or 1 is written back.
            DBHelper.Instance.ExeScalar(" update portal_job  set hidden=" + s + "  where itemid=" + itemId);
        }

        public static DataSet GetJobByItemId(int moduleid, int itemId, int uid)
        {
            // Both queries also match moduleid, so an itemid from another module returns an empty
            // set; a uid other than -1 also requires that user to own the job.
            if (uid == -1)
            {
                return DBHelper.Instance.ExeDataSet((" select * from portal_job where moduleid=" + moduleid + " and itemid=" + itemId));
            }
            else
            {
                return DBHelper.Instance.ExeDataSet(" select * from portal_job where moduleid=" + moduleid + " and itemid=" + itemId + " and uid=" + uid);
            }
        }

        public static void UpdateJob(int itemid, int moduleid, int uid, string username, string createdate, string jobtitle, string workplace, string dept, string showlong, string intro, string contactname, string email, string tel)
        {
            SqlParameter[] parms = {
                new SqlParameter("@itemid",itemid),
                new SqlParameter("@moduleid",moduleid),
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@createdate",createdate),
                new SqlParameter("@jobtitle",jobtitle),
                new SqlParameter("@workplace",workplace),
                 new SqlParameter("@dept",dept),
                new SqlParameter("@showlong",showlong),
                   new SqlParameter("@contactname",contactname),
                new SqlParameter("@email",email),
                new SqlParameter("@tel",tel),              
                 new SqlParameter("@intro",intro)              
                                  };
            // Rewrites the editable fields of the row found by itemid and can move it to the given
            // moduleid; uid, username, catid and hidden are not in the SET list, so owner,
            // category and visibility keep their stored values.
            string sql = @" update portal_job set moduleid=@moduleid,createdate=@createdate,jobtitle=@jobtitle, dept=@dept, workplace=@workplace,showlong=@showlong,intro=@intro, tel=@tel, email=@email,contactname=@contactname where itemid=@itemid ";
            DBHelper.Instance.ExeNonquery(sql, parms);

        }

        public static void InsertJob(int moduleid, int uid, string username, string createdate, string jobtitle, string workplace, string dept, string showlong, string intro, string hidden, string contactname, string email, string tel, string catid)
        {
            SqlParameter[] parms = {
                new SqlParameter("@moduleid",moduleid),
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@createdate",createdate),
                new SqlParameter("@jobtitle",jobtitle),
                new SqlParameter("@workplace",workplace),
                 new SqlParameter("@dept",dept),
                new SqlParameter("@showlong",showlong),
                new SqlParameter("@intro",intro),
                new SqlParameter("@hidden",hidden),
                   new SqlParameter("@contactname",contactname),
                new SqlParameter("@email",email),
                new SqlParameter("@tel",tel),
                 new SqlParameter("@catid",catid)
                               };
            // Unlike UpdateJob, this statement writes uid, username, hidden and catid, which the
            // update leaves as stored.
            string sql = @" insert into portal_job(moduleid,uid,username,createdate,jobtitle,workplace,dept,showlong,intro,hidden, contactname,email,tel,  catid)
values(@moduleid,@uid,@username,@createdate,@jobtitle,@workplace,@dept,@showlong,@intro,@hidden, @contactname,@email,@tel, @catid)        
";
            DBHelper.Instance.ExeNonquery(sql, parms);
        }
    }

    public class LinkHelper
    {
        /// <summary>
        /// 删除LinkItem
        /// </summary>
        public static void DeleteLinkByItemId(int moduleid, int itemId)
        {
            // Deletes only when both moduleid and itemid match, then passes Helper.Refresh the
            // prefix shared by the keys GetLinksByModuleId builds for any uid; for example,
            // Links_3_uid_ is the prefix of both Links_3_uid_-1 and Links_3_uid_8.
            DBHelper.Instance.ExeNonquery(" delete from portal_links where moduleid=" + moduleid + " and itemid=" + itemId);
            Helper.Refresh("Links_" + moduleid + "_uid_");
        }
        /// <summary>
        /// 以模块ID获取链接列表
        /// </summary>
        public static DataSet GetLinksByModuleId(int moduleid, int uid)
        {
            string sql = "";
            if (uid == -1)
            {
                // Lower vieworder comes first, and ties go to the highest itemid.
                sql = "select * from Portal_Links where moduleid=" + moduleid + " order by vieworder asc , itemid desc";
            }
            else
            {
                sql = "select * from Portal_Links where moduleid=" + moduleid + " and uid=" + uid + " order by vieworder asc, itemid desc";
            }
            // The cache key includes uid, so module 3 read with uid -1 and with uid 8 are stored
            // separately as Links_3_uid_-1 and Links_3_uid_8; the SQL is handed to GetCache along
            // with the key.
            return Helper.GetCache("Links_" + moduleid + "_uid_" + uid, sql) as DataSet;
        }
        /// <summary>
        /// 得到指定LinkItem
        /// </summary>
        public static DataView GetLinkByItemId(int moduleid, int itemId, int uid)
        {
            // Filters the cached module list in memory instead of querying again; the DataView
            // does not copy rows, and with a uid other than -1 a link owned by someone else gives
            // an empty view.
            DataView dv = new DataView(GetLinksByModuleId(moduleid, uid).Tables[0]);
            dv.RowFilter = "itemId=" + itemId;
            return dv;
        }
        /// <summary>
        /// 插入新的链接
        /// </summary>
        public static void InsertLink(int moduleid, int uid, string createdate, string title, string url, int vieworder, string logo, string target, string username)
        {

            SqlParameter[] parms = {
                                       new SqlParameter("@moduleid",moduleid),
                                       new SqlParameter("@uid",uid),
                                       new SqlParameter("@createdate",createdate),
                                       new SqlParameter("@title",title),
                                       new SqlParameter("@url",url),
                                       new SqlParameter("@vieworder",vieworder),
                                       new SqlParameter("@logo",logo),
                                       new SqlParameter("@target",target),
                                       new SqlParameter("@username",username)
                                   };
            string sql = @"
insert into portal_links(moduleid,uid,createdate,title,url,vieworder,logo,target,username)
values(@moduleid,@uid,@createdate,@title,@url,@vieworder,@logo,@target,@username)
";
            // If the insert throws, Refresh is not reached and the cache keys are left as they
            // were.
            DBHelper.Instance.ExeNonquery(sql, parms);
            Helper.Refresh("Links_" + moduleid + "_uid_");
        }

        /// <summary>
        /// 更新Link
        /// </summary>
        public static void UpdateLink(int itemid, int moduleid, int uid, string createdate, string title, string url, int vieworder, string logo, string target, string username)
        {
            SqlParameter[] parms = {
                                       new SqlParameter("@itemid",itemid),
                                       new SqlParameter("@moduleid",moduleid),
                                       new SqlParameter("@createdate",createdate),
                                       new SqlParameter("@title",title),
                                       new SqlParameter("@url",url),
                                       new SqlParameter("@vieworder",vieworder),
                                       new SqlParameter("@logo",logo),
                                       new SqlParameter("@target",target)
                                   };
            // Matches the row by itemid alone; the moduleid parameter sets the stored module and
            // also picks the cache prefix refreshed below, while uid, createdate and username keep
            // their inserted values.
            string sql = @"
update portal_links set moduleid=@moduleid, title=@title,url=@url,
vieworder=@vieworder,logo=@logo,target=@target where itemid=@itemid
";

            DBHelper.Instance.ExeNonquery(sql, parms);
            Helper.Refresh("Links_" + moduleid + "_uid_");
        }

    }
}
