/*
 * Keeps one iframe setting per module in portal_iframe. Reads go through Helper.GetCache under the
 * key "FrameModule_{moduleid}_uid_{uid}". Writes and deletes run through DBHelper.Instance and
 * then call Helper.Refresh with "FrameModule_{moduleid}_uid_". A uid of -1 means the module's rows
 * for every user.
 */
using System.Data;

using System.Data.SqlClient;


using System.Web.UI.WebControls;

namespace Portal.BLL
{
    /// <summary>
    /// 框架
    /// </summary>
    public class FrameHelper
    {
      
        /// <summary>
        /// 框架更新
        /// </summary>
        public static void FrameInsertUpdate(int moduleid, string framesrc, int frmwidth, int frmheight, int uid, string username, string createdate)
        {
            SqlParameter[] para = new SqlParameter[] {
                new SqlParameter("@moduleid", moduleid),
                new SqlParameter("@framesrc",framesrc),
                new SqlParameter("@frmwidth",frmwidth),
                new SqlParameter("@frmheight",frmheight),
                new SqlParameter("@uid",uid),
                new SqlParameter("@username",username),
                new SqlParameter("@createdate",createdate)
            };



            // The upsert is keyed on ModuleID alone. Once any row exists for the module, later
            // calls update its source, size and createdate whatever the uid. uid and username are
            // written only on the first insert.
            string sql = @"

IF NOT EXISTS (SELECT * FROM portal_iframe  WHERE ModuleID = @ModuleID )
INSERT INTO portal_iframe (
    moduleid,
    framesrc,
    frmwidth,
    frmheight,
    uid ,
    username,
    createdate
) 
VALUES (
     @moduleid,
     @framesrc,
     @frmwidth,
     @frmheight,
     @uid,
     @username,
     @createdate
)
ELSE

UPDATE portal_iframe
SET
  framesrc= @framesrc,
  frmwidth=  @frmwidth,
frmheight=@frmheight ,
createdate=@createdate
WHERE
    ModuleID = @ModuleID

";

            DBHelper.Instance.ExeNonquery(sql, para);
            //更新缓存
            Helper.Refresh("FrameModule_" + moduleid + "_uid_");

        }




        public static DataSet GetFrameByModuleId(int moduleid,int uid)
        {
            string sql = "";
            // -1 drops the uid filter. Because uid is part of the cache key, module 7 with uid -1
            // is cached as "FrameModule_7_uid_-1", separately from "FrameModule_7_uid_3".
            if (uid == -1)
            {
                sql = "select * from portal_iframe where moduleid=" + moduleid;
            }
            else
            {
                sql = "select * from portal_iframe where moduleid=" + moduleid + " and uid=" + uid;
            }
            return Helper.GetCache("FrameModule_"+moduleid + "_uid_" + uid, sql) as DataSet; 
        }

        public static void FrameDelete(int moduleid,int uid)
        {
            string sql = "";
            // uid -1 deletes every frame row for the module. Any other value deletes only that
            // user's row.
            if (uid == -1)
            {
                sql = "delete from portal_iframe where moduleid=" + moduleid;

            }
            else
            {
                sql = "delete from portal_iframe where moduleid=" + moduleid + " and uid=" + uid;
            }

            DBHelper.Instance.ExeNonquery(sql);
            //更新缓存
            Helper.Refresh("FrameModule_" + moduleid + "_uid_");
        }
    }
}
