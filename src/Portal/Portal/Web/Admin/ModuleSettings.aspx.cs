/*
 * Edits a module's display name on a tab. The first load fills three text boxes from TabHelper.
 * Saving updates only modulename, drops the "v_modules" cache entry and returns to the tab layout
 * page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using Portal.BLL;

namespace Portal.Admin
{
    public partial class ModuleSettings : AdminPoweruserPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                DataView ds = TabHelper.GetModulesByTabidAndMid(tabId, moduleId);
                // Only the first row is read; an empty view throws here.
                modulename.Text = ds[0]["modulename"].ToString();
                modeftype.Text = ds[0]["friendlyname"].ToString();
                modefurl.Text = ds[0]["sourcefile"].ToString();
            }

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            DBHelper.Instance.ExeNonquery(" update portal_modules set modulename=@modulename    where moduleid=" + moduleId + " and tabid=" + tabId, new SqlParameter[] { new SqlParameter("@modulename", modulename.Text) });
// The cache entry is removed so that later reads of the module list pick up the new name.
Cache.Remove("v_modules");
            this.Response.Redirect("Tablayout.aspx?tabid=" + tabId);

        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            // Cancel uses the raw "tabid" query value rather than tabId.
            this.Response.Redirect("Tablayout.aspx?tabid=" + Request.QueryString["tabid"]);

        }
    }
}
