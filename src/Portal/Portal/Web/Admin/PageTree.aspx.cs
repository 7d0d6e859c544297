/*
 * Builds a tree of the pages that belong to the module given in the "mid" query value. It starts
 * from parent id 0, with nodes pointing at pagetreeedit.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Portal.BLL;

namespace Portal.Admin
{
    public partial class PageTree : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                // The tree is built only on first load; postbacks do not rebuild it.
                DataTable dt = PageTreeHelper.GetPageTreeDataTable(Request.QueryString["mid"]);
                
                PageTreeHelper.CreateTreeViewRecursive(TreeView1, dt, 0, "pagetreeedit.aspx");
            }
        }
    }
}
