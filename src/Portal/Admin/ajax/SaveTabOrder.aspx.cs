/*
 * Ajax endpoint for administrators that reorders or deletes tabs. The cmd parameter picks the
 * action, and both actions read a comma-separated tableids list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Portal.Admin.ajax
{
    public class SaveTabOrder : PortalAdminBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any other cmd value does nothing.
            if (Request["cmd"] == "Order")
            {
                UpdateOrder();
            }
            else if (Request["cmd"] == "Del")
            {
                DelTabs();
            }

        }
        public void DelTabs()
        {
            string strids = Request["tableids"];
            string[] ss = strids.Split(',');
            string sql = "";
            int id = 0;
            foreach (string s in ss)
            {
                if (s != "")
                {
                    // Each id goes through int.Parse before it is concatenated into the SQL, so a
                    // non-numeric entry throws.
                    id = int.Parse(s);

                    sql += " delete from  portal_tabs where tabid=" + id + " ; ";
                    // The tab's modules are deleted together with the tab.
                    sql += " delete from  portal_modules where tabid=" + id + " ; ";
                }
            }
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
            }
            Helper.Refresh("");
        }
        public void UpdateOrder()
        {
            string strids = Request["tableids"];
            string[] ss = strids.Split(',');
            int i = 0;
            string sql = "";
            foreach (string s in ss)
            {
                if (s != "")
                {
                    // Each tab's order is its position in the list, so "7,3,9" gives 7→0, 3→1 and
                    // 9→2. Empty entries are skipped without advancing i.
                    sql += " update portal_tabs set taborder=" + i + " where tabid=" + int.Parse(s) + " ;  ";
                    i++;
                }
            }
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Refresh("");
        }
    }
}
