/*
 * Stores custom HTML per module in portal_html through DBHelper.Instance, with no caching. It
 * covers an upsert by module, a read that skips rows flagged isdeleted and can also filter by uid,
 * and a delete that physically removes the module's rows.
 */
using System.Data;

using System.Data.SqlClient;

using System.Web.UI.WebControls;

namespace Portal.BLL
{
    /// <summary>
    /// 自定义html模块
    /// </summary>
    public class HtmlHelper
    {

        public static void HtmlInsertUpdate(int moduleid, string html, string uid, string username, string createdate, string isservercode)
        {
            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@moduleid", moduleid),
                new SqlParameter("@html",html),
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@createdate",createdate),
                new SqlParameter("@isservercode",isservercode)
            };



            // The upsert is keyed on ModuleID only. Updates change just html and isservercode, so
            // uid, username and createdate keep the values from the first insert.
            string sql = @"
IF NOT EXISTS (SELECT * FROM portal_html  WHERE ModuleID = @ModuleID   )
INSERT INTO portal_html (
     moduleid,
     html,
     uid,
     username,
     createdate,
     isservercode 
     
) 
VALUES (
  @moduleid,
     @html,
     @uid,
     @username,
     @createdate,
     @isservercode 
)

ELSE

UPDATE portal_html
SET  html=@html,isservercode=@isservercode
WHERE    ModuleID = @ModuleID ";

            DBHelper.Instance.ExeNonquery(sql, para);

        }




        public static DataSet GetHtmlByModuleId(int moduleid, int uid)
        {
            string sql = "";
            // Any uid of zero or less returns the module's undeleted rows for all users.
            if (uid <= 0)
            {
                sql = "select   * from portal_html where isdeleted=0 and moduleid=" + moduleid;
            }
            else
            {
                sql = "select   * from portal_html where  isdeleted=0 and moduleid=" + moduleid + " and uid=" + uid;
            }
            return DBHelper.Instance.ExeDataSet(sql);
        }


        public static void HtmlDelete(int moduleid)
        {
            // The rows are removed outright rather than flagged through isdeleted, which
            // GetHtmlByModuleId filters on.
            DBHelper.Instance.ExeNonquery(" delete from  portal_html  where moduleid=" + moduleid);
        }
    }
}
