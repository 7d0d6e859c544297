/*
 * An admin page that deletes one message together with every message whose pid equals its itemid,
 * in one batch on button click. It then tells the user that cached views may take minutes to
 * change.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.Common;
using Portal.UserControls;

namespace Portal.Portal
{
    public partial class Deletemessage : AdminWritePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Parsing and reformatting means only an integer reaches the SQL. A missing or
            // non-numeric itemid throws before anything is deleted.
            string id = int.Parse(Request.QueryString["itemid"]).ToString();
            DBHelper.Instance.ExeNonquery(" delete from portal_messages  where itemid=" + id+"; delete from portal_messages where pid="+id );


            Helper.Result(this, "删除成功，系统缓存，可能需要等几分钟才会显示");
        }
    }
}
