/*
 * Tab admin page. Both grid actions read a comma list of tab ids from the posted hf_ids field.
 * They either renumber taborder by list position or delete each tab together with its modules, in
 * one SQL batch. Afterwards they call Helper.Refresh("") and report with Helper.ResultRefresh. The
 * restart button writes the current time into the "restartapp" setting via Helper.UpdateWebconfig;
 * any change to web.config makes ASP.NET restart the application.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;

namespace Portal.Admin
{
    public partial class Tabs : PortalAdminBasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected void btn_updateorder_click_Click(object sender, EventArgs e)
        {
            string ids = Request["hf_ids"];
            // Empty entries, such as those made by a trailing comma, are skipped.
            string[] idsarray = ids.Split(',');

            int i = 0;
            string sql = "";
            foreach (string item in idsarray)
            {

                if (item != "")
                {
                    // Order follows list position: "7,3,9" gives tab 7 order 0, tab 3 order 1 and
                    // tab 9 order 2. A non-numeric id makes int.Parse throw before any SQL runs.
                    sql += " update portal_tabs set taborder=" + i.ToString() + " where tabid=" + int.Parse(item) + " ;  ";
                    i++;
                }

            }

            DBHelper.Instance.ExeNonquery(sql);

            Helper.Refresh("");
            Helper.ResultRefresh(this, "操作成功");


        }
        protected void Delete_Click(object sender, EventArgs e)
        {

            string ids = Request["hf_ids"];
            string[] idsarray = ids.Split(',');

            int tabid = 0;
            string sql = "";
            foreach (string item in idsarray)
            {

                if (item != "")
                {
                    tabid = int.Parse(item);
                    // The tab's modules are deleted with it, so no module rows are left with that
                    // tabid.
                    sql +=" delete from  portal_tabs where tabid="+tabid+" ; ";
                    sql +=" delete from  portal_modules where tabid="+tabid+" ; ";
                }
            }

            // An empty id list sends no batch.
            if (sql != "")
            {

                DBHelper.Instance.ExeNonquery(sql);
            }

            Helper.Refresh("" );
            Helper.ResultRefresh(this, "操作成功");
        }
        protected void btn_restart_Click(object sender, EventArgs e)
        {

            //修改配置文件的时间  让程序重启
            Helper.UpdateWebconfig("restartapp", DateTime.Now.ToString());

        }
    }
}
