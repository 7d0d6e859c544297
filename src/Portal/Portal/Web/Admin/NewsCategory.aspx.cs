/*
 * News category page for the current module. Inserts go through NewsHelper and the grid is
 * rebound; on postback the module's category cache is refreshed before click handlers run.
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
    public partial class NewsCategory : AdminDesignPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                Reback();
            }
            if (!Page.IsPostBack)
            {
                Reback();
            }
            else
            {
                // Only postbacks reach this branch, and it runs before Button1_Click, so an insert
                // made in the same request is not yet part of this refresh.
                NewsHelper.RefreshNewsCat(moduleId);
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // The current userId and username are recorded with the category, and orderid is
            // passed as text.
            NewsHelper.InsertNewsCategory(moduleId, catname.Text, userId, username, orderid.Text);

            this.GridView1.DataBind();
        }
        /// <summary>
        /// The handler is empty, so grid updates reach the data source unchanged.
        /// </summary>
        protected void ObjectDataSource1_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            this.Response.Redirect(ViewState["UrlReferrer"].ToString());
        }
    }
}
