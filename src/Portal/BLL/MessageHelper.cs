/*
 * Provides data access for the message board: top-level messages and their replies share
 * portal_messages and are linked by pid, and the categories sit in portal_messagecat. The category
 * list and the per-category public message lists are read through Helper.GetCache, under
 * cache_msg_category_ and under cache_msg_list_ plus the category id. The Refresh methods drop
 * those entries either directly through HttpContext.Current.Cache.Remove or by handing a key or
 * prefix to Helper.Refresh. Inserts, deletes and closes go straight to the database and touch no
 * cache key.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
namespace Portal.BLL
{

    /// <summary>
    /// 留言板用到的帮助类，提供数据库操作
    /// </summary>
    public class MessageHelper
    {

        #region GetMsgCategory

        static string Cache_Msg_Category = "cache_msg_category_";
        /// <summary>
        /// Prefix for the list keys; GetTopicMessage appends the raw catid string, so category 5 is
        /// cached as cache_msg_list_5.
        /// </summary>
        static string Cache_Msg_List = "cache_msg_list_";




        public static void RefreshMsgCategory()
        {
            Helper.Refresh(Cache_Msg_Category);
        }

        public static DataSet GetMsgCategory()
        {
            string sql = @" select id, catname from portal_messagecat     order by orderid asc, id asc    ";
            return Helper.GetCache(Cache_Msg_Category, sql) as DataSet;
        }

        public static void RefreshMsgCategory(Boolean removeAllList)
        {
            // Removes the exact category key. Because the public list query joins
            // portal_messagecat for needaudit, a category change can alter which messages pass,
            // which is why the lists can be dropped too.
            HttpContext.Current.Cache.Remove(Cache_Msg_Category);
            if (removeAllList)
            {
                Helper.Refresh(Cache_Msg_List);
            }

        }

        public static void RefreshMsgList(string catId)
        {

            // "0" stands for all categories and sends the prefix to Helper.Refresh; any other id
            // removes only its own key, so "5" removes cache_msg_list_5. The id must be the same
            // string GetTopicMessage was given, because the key holds that raw string.
            if (catId == "0")
            {
                Helper.Refresh(Cache_Msg_List);
            }
            else
            {
                HttpContext.Current.Cache.Remove(Cache_Msg_List + catId);
            }
        }

        #endregion


        #region DeleteMessage

        /// <summary>
        /// 删除留言，和回复
        /// </summary>
        /// <param name="itemId"></param>
        public static void DeleteMessage(int itemId)
        {
            // One batch removes the message and its direct replies (rows whose pid equals itemId);
            // replies to those replies are not matched.
            DBHelper.Instance.ExeNonquery(" delete from portal_messages where itemid=" + itemId + " ; delete from portal_messages where pid=" + itemId);
        }

        #endregion

        #region CloseMessage


        /// <summary>
        /// 关闭留言，不允许回复
        /// </summary>
        public static void CloseMessage(int itemId)
        {
            DBHelper.Instance.ExeNonquery(" update portal_messages set isclose=1 where itemid=" + itemId);
        }

        #endregion

        #region "GetTopicMessages"


        /// <summary>
        /// 获取第一层留言
        /// </summary>
        /// <param name="showall">是否获取所有留言，true所有留言，false。非管理员获取留言，只显示审核过的，删除留言除外</param>
        public static DataSet GetTopicMessage(Boolean showall, string catid)
        {
            string sql = "";
            int catidValue;
            int.TryParse(catid, out catidValue);

            // The showall branch reads straight from the database with no audit filter, while the
            // public branch applies the category's needaudit rule and is cached per catid string.
            if (showall)
            {
                sql = " select catid, itemid, title, adddate, username, reply,tel,email from portal_messages where isdeleted=0 and catid=" + catidValue + " order by itemid desc ";
                return DBHelper.Instance.ExeDataSet(sql);
            }
            else
            {

                // A row appears when its category needs no audit, or when it needs audit and the
                // message has ispass=1; rows with isdeleted other than 0 are excluded in both
                // branches.
                sql = "select  catid,itemid, title, username, adddate, reply,tel,email from portal_messages inner join portal_messagecat on portal_messages.catid=portal_messagecat.id where (( needaudit=0) or (needaudit=1 and ispass=1))  and  ( isdeleted=0 ) and  catid=" + catidValue + "  order by itemid desc ";

                return Helper.GetCache(Cache_Msg_List + catid, sql) as DataSet;
            }
        }

        #endregion


        /// <summary>
        /// 获取留言回复
        /// </summary>
        public static DataSet GetReply(object pid)
        {
            int pidValue;
            // Convert.ToString turns null into an empty string and a failed parse leaves 0, so a
            // null or non-numeric pid queries pid=0.
            int.TryParse(Convert.ToString(pid), out pidValue);
            return DBHelper.Instance.ExeDataSet("select * from portal_messages where pid=" + pidValue);
        }


        /// <summary>
        /// 插入留言
        /// </summary>
        public static void InsertMessage(int pid, string title, string contents, string adddate, string username, string tel, string email, string ip, string catid)
        {

            // pid ties a reply to its parent's itemid, and catid is bound as a string parameter.
            string s = " insert into portal_messages(pid,title,contents,adddate,username,tel,email,ip,catid) \r\n                 values(@pid,@title,@contents,@adddate,@username,@tel,@email,@ip,@catid)";
            SqlParameter[] pm = new SqlParameter[]{
                                                     new SqlParameter("@pid",pid),
                                                       new SqlParameter("@title",title),
                                                         new SqlParameter("@contents",contents),
                                                           new SqlParameter("@adddate",adddate),
                                                             new SqlParameter("@username",username),
                                                               new SqlParameter("@tel",tel),
                                                                 new SqlParameter("@email",email),
                                                                   new SqlParameter("@ip",ip),
                                                                     new SqlParameter("@catid",catid)
                                                  };
            DBHelper.Instance.ExeNonquery(s, pm);
        }


    }
}
