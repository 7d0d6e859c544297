/*
 * Manages the photo categories of the current module. The first load stores the referring URL in
 * ViewState, so the back button can return there across postbacks. Adding a category calls
 * PhotoHelper and rebinds the grid, and grid updates get the module id injected.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
namespace Portal.Admin
{
    public partial class PhotoCategory : AdminDesignPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {


            if (!this.Page.IsPostBack)
            {
                //记忆刚才的页面
                if (this.Request.UrlReferrer == null)
                {
                    // Without a referrer, the back button falls back to the default page.
                    this.ViewState["UrlReferrer"] = "../default.aspx";
                }
                else
                {
                    this.ViewState["UrlReferrer"] = this.Request.UrlReferrer.ToString();
                }


            }
        }
    
        protected void Button1_Click(object sender, EventArgs e)
        {
            //新增类别
            PhotoHelper.InsertPhotoCategory(moduleId,catname.Text ,userId ,username ,orderid.Text);
            GridView1.DataBind();
        }
        protected void ObjectDataSource1_Updating(object sender, ObjectDataSourceMethodEventArgs e)
        {
            // The "mid" parameter of the update comes from the page's moduleId, not from the grid
            // row.
            e.InputParameters["mid"] = moduleId;

        }
        /// <summary>
        /// Redirects to the URL saved in ViewState on the first load.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {

            //按返回键
            this.Response.Redirect(this.ViewState["UrlReferrer"].ToString());

        }

    }
}
