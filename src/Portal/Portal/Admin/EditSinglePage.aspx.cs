/*
 * Admin page that lists a module's single pages in a grid and adds new ones. The grid's
 * SqlDataSource gets @moduleid from the current module on each select. Adding a page inserts a
 * record with empty content, the current time and user, and the typed order number. It then
 * rebinds the grid so the new row appears. Every postback calls RefreshSingleCat for the module.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Portal.BLL;
namespace Portal.Admin
{
    public class EditSinglePage : AdminWritePage
    {
        #region "窗体元素定义"
        protected TextBox catname;
        protected TextBox txt_orderid;
        protected Button btn_add;
        protected Button btn_back;
        protected GridView GridView1;
        protected SqlDataSource SqlDataSource1;
        #endregion

        public void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Reback();

            }
            else
            {
                SinglePageHelper.RefreshSingleCat(moduleId);
            }

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // txt_orderid must parse as an integer; otherwise int.Parse throws before the insert
            // is attempted.
            SinglePageHelper.InsertSinglePage(moduleId, userId, catname.Text, "", System.DateTime.Now.ToString(), username, int.Parse(txt_orderid.Text));
            GridView1.DataBind();
        }
        public void CancelBtn_Click(object sender, EventArgs e)
        {
            Response.Redirect(this.ViewState["UrlReferrer"].ToString());

        }
        protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
        {

        }
        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@moduleid"].Value = moduleId;
        }


    }
}
