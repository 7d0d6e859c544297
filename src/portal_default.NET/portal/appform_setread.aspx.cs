/*
 * Marks one audit log entry as read by setting isread=1 for the query string id. Without an id
 * nothing is updated, and a non-numeric id throws.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.Common;
using Portal.BLL;
using Portal.UserControls;

namespace Portal.Portal
{
    public partial class appform_setread : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                DBHelper.Instance.ExeNonquery(" update Portal_page_audit_log set isread=1 where id=" + int.Parse(Request.QueryString["id"]));
            }
        }
    }
}
