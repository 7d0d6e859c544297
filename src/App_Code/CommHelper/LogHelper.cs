/*
 * Writes audit records to two tables with parameterized INSERT statements through
 * DBHelper.Instance. The two shorter InsertLog overloads chain down to the seven-argument one,
 * filling in the current user name and "0" for fromid and toid. That overload also records the
 * client address from the current request, so every InsertLog call needs a live HttpContext.
 * InsertOpLog separately logs a workflow step in process_lists.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal;
    /// <summary>
    /// 日志记录
    /// </summary>
    public class LogHelper
    {
        public static void InsertLog(string itemid,string treeid, string contents, string types)
        {
            // The signed-in user's name is taken from UserHelper, and types is stored in the
            // result column.
            InsertLog(itemid, treeid, UserHelper.GetUserName, contents, types, "0","0");
        }
        public static void InsertLog(string itemid, string treeid, string opuser, string contents, string result)
        {
            // fromid and toid are stored as "0" by both shorter overloads.
            InsertLog(itemid, treeid, opuser, contents, result,"0","0");
        }
        public static void InsertLog(string itemid, string treeid, string opusername, string contents, string result,string fromid,string toid)
        {
            // UserHostAddress is the address the server sees, so a client behind a proxy is
            // recorded with the proxy's address.
            SqlParameter[] parameters = {
	                     new SqlParameter("@itemid",itemid),
	                     new SqlParameter("@treeid",treeid),
	                     new SqlParameter("@opusername",opusername),
	                     new SqlParameter("@contents",contents),
	                     new SqlParameter("@result",result),                                              
                         new SqlParameter("@ip",HttpContext.Current.Request.UserHostAddress),
                         new SqlParameter("@fromid",fromid),
                         new SqlParameter("@toid",toid)
                         };

            string strSql = @" insert into  Portal_page_audit_log
          (itemid,treeid,opusername,contents,result,ip,fromid, toid)
   values(@itemid,@treeid,@opusername,@contents,@result,@ip,@fromid, @toid) ";

            DBHelper.Instance.ExeNonquery(strSql, parameters);
       
        }
        /// <summary>
        /// 插入审核工作流日志
        /// </summary>
        /// <param name="id"></param>
        /// <param name="username"></param>
        /// <param name="reason"></param>
        /// <param name="status"></param>
        public static void InsertOpLog(string id, string username,  string reason, string status)
        {
            // opdate comes from the database server clock through getdate(), not from the web
            // server.
            string strsql = 
 " INSERT INTO [process_lists](listid,opusername,opdate,reason,optype) values(@listid, @opusername , getdate(), @reason ,@optype )";

            // Null arguments are stored as empty strings rather than NULL.
            SqlParameter[] parameters = {
                         new SqlParameter("@listid",id),
                         new SqlParameter("@opusername",username ?? ""),
                         new SqlParameter("@reason",reason ?? ""),
                         new SqlParameter("@optype",status ?? "")
                         };

            DBHelper.Instance.ExeNonquery(strsql, parameters);
        }
    }
