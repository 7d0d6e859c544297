/*
 * Reads and writes the RSS settings of a portal module in the portal_rss table. Reads go through
 * Helper.GetCache under a key built from the module id and the uid. Both write methods then call
 * Helper.Refresh with the part of that key shared by every uid of the module.
 */
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace Portal.BLL
{
    public class RssHelper
    {
        /// <summary>
        /// 通过moduleid 得到rss地址
        /// </summary>
        /// <param name="moduleid"></param>
        /// <returns></returns>
        public static DataSet GetRssByModuleId(int moduleid, int uid)
        {
            string sql = "";
            // A uid of -1 drops the uid condition and selects the module's rows whatever their
            // owner, while any other value restricts them to that user. Each case gets its own
            // cache key, e.g. moduleid 5 with uid -1 gives RssModule_5_uid_-1.
            if (uid == -1)
            {
                sql = "select   *  from portal_rss where moduleid=" + moduleid;
            }
            else
            {
                sql = "select   * from portal_rss where moduleid=" + moduleid + " and uid="+uid ;
            }
            
            return Helper.GetCache("RssModule_" + moduleid + "_uid_" + uid, sql) as DataSet;
        }

        /// <summary>
        /// 删除rss
        /// </summary>
        /// <param name="moduleid"></param>
        public static void RssDelete(int moduleid)
        {
            DBHelper.Instance.ExeNonquery(" delete from portal_rss where moduleid=" + moduleid);
            // The key ends at _uid_ because no uid is known here; that text is the start common to
            // every key GetRssByModuleId builds for this module.
            Helper.Refresh("RssModule_" + moduleid + "_uid_");
        }

        /// <summary>
        /// 插入rss
        /// </summary>
        /// <param name="moduleid"></param>
        /// <param name="rssurl"></param>
        public static void RssInsertUpdate( int moduleid, string rssurl, int cachetime, int number, int uid, int showintro, int showdate, string createdate, string username, string proxyusername, string proxypassword, int isuseproxy,string ip, int port)
        {
            SqlParameter[] ps =
            {  
                    new SqlParameter("@moduleid",moduleid),  
                    new SqlParameter("@rssurl",rssurl),
                    new SqlParameter("@cachetime",cachetime),
                    new SqlParameter("@number",number) ,
                    new SqlParameter("@uid",uid) ,
                    new SqlParameter("@showintro",showintro) ,
                    new SqlParameter("@showdate",showdate) ,
                    new SqlParameter("@createdate",createdate) ,
                    new SqlParameter("@username",username) ,
                    new SqlParameter("@proxyusername",proxyusername) ,
                    new SqlParameter("@proxypassword",proxypassword) ,
                    new SqlParameter("@isuseproxy",isuseproxy) ,
                    new SqlParameter("@port",port),
                    new SqlParameter("@ip",ip)

                  

            };
            // Upsert keyed on ModuleID alone, so this method inserts only when the module has no
            // row yet. The UPDATE branch leaves uid, username and createdate as they were first
            // written, so those arguments take effect only on that first insert.
            string sql = @"

IF NOT EXISTS (SELECT * FROM portal_rss  WHERE ModuleID = @ModuleID )
INSERT INTO portal_rss (moduleid, rssurl, cachetime, number,  uid,showintro,showdate,createdate,username,proxyusername,proxypassword,isuseproxy,port,ip )
               VALUES (@moduleid, @rssurl,@cachetime,@number,@uid,@showintro,@showdate,@createdate,@username,@proxyusername,@proxypassword,@isuseproxy,@port,@ip)
ELSE
UPDATE portal_rss
SET
  rssurl=@rssurl,cachetime=@cachetime,number=@number,showdate=@showdate, showintro=@showintro 
,proxyusername=@proxyusername,proxypassword=@proxypassword,ip=@ip,port=@port,isuseproxy=@isuseproxy
WHERE   ModuleID = @ModuleID
";
            DBHelper.Instance.ExeNonquery(sql, ps);
            //清除缓存
            Helper.Refresh("RssModule_" + moduleid + "_uid_");
        }
    }
} 
