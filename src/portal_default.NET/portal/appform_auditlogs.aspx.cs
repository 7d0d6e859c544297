/*
 * Shows the audit trail of one item: every portal_page_audit_log row whose itemid is the query
 * string id, oldest first, bound to a grid on every load. int.Parse throws if id is missing or not
 * numeric.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.Common;
using Portal.UserControls;

namespace Portal.Portal.audit
{
    public partial class auditlogs : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string sql = @" select  *   from  portal_page_audit_log  where itemid=" + int.Parse(Request.QueryString["id"]) + " order by createdate asc  ";
            this.gv_logs.DataSource = DBHelper.Instance.ExeDataSet(sql);
            this.gv_logs.DataBind();

             
        }
    }
}
