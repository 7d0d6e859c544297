/*
 * Admin page for job categories of the current module. New categories go through JobHelper, and
 * the grid's SqlDataSource is scoped to moduleId through its @moduleid parameter.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;

namespace Portal.Admin
{
    public partial class JobCat : AdminDesignPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                Reback();
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // int.Parse throws on an empty or non-numeric order value. The grid is rebound
            // afterwards so the new row shows.
            JobHelper.JobCategoryInsert(moduleId, catname.Text, int.Parse(txt_orderid.Text));
            this.GridView1.DataBind();
        }
        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@moduleid"].Value = moduleId;
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            // Returns to the URL kept in ViewState under UrlReferrer; if that entry is missing,
            // ToString on null throws.
            this.Response.Redirect(ViewState["UrlReferrer"].ToString());
        }
    }
}
