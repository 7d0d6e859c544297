/*
 * Manages document categories for one module. The grid reads from SqlDataSource1, whose select
 * takes the module id from mid and whose update takes the current login name. New categories are
 * added with a name and a numeric order. Every postback first refreshes the module's document
 * categories through DocHelper.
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
    public class DocCategory : AdminDesignPage
    {
        protected System.Web.UI.WebControls.TextBox catname;

        protected System.Web.UI.WebControls.TextBox txt_orderid;
        protected System.Web.UI.WebControls.Button btn_add;
        protected System.Web.UI.WebControls.Button btn_back;
        protected System.Web.UI.WebControls.GridView GridView1;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                Reback();
            }


            else
            {
                // Page_Load runs before postback event handlers, so this refresh happens before
                // the change that this postback makes.
                DocHelper.RefreshDocCat(this.moduleId);
            }
        }


        protected void btn_add_Click(object sender, System.EventArgs e)
        {
            // txt_orderid must hold an integer; empty or non-numeric text throws.
            DocHelper.DocCategoryInsert(moduleId, catname.Text, int.Parse(txt_orderid.Text));
            GridView1.DataBind();
        }

        protected void Button2_Click(object sender, EventArgs e)
        {
            // Returns to the URL that Reback saved on first load.
            Response.Redirect(this.ViewState["UrlReferrer"].ToString());
        }
        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // The parameter names must match those declared on the data source commands.
            e.Command.Parameters["@moduleid"].Value = this.moduleId;
        }

        protected void SqlDataSource1_Updating(object sender, SqlDataSourceCommandEventArgs e)
        {
            e.Command.Parameters["@opusername"].Value = UserHelper.GetLoginName;

        }
    }
}
