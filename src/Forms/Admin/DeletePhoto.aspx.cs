/*
 * Deletes one photo record picked by the itemid query value, then sends the user back to the page
 * they came from. On first load, Reback stores the referring URL in view state, and the button
 * handler reads it back after the delete.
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
	public class Deletephoto : AdminWritePage
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Button Button1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!Page.IsPostBack)
            {
                CheckRight();

                Reback();
            }
		}

		protected void Button1_Click(object sender, EventArgs e)
		{
            // int.Parse accepts only integer text, so a missing or non-numeric itemid throws
            // before any SQL is built, and only the parsed number goes into the statement.
            DBHelper.Instance.ExeNonquery(" delete from portal_photoes where itemid=" + int.Parse(Request.QueryString["itemid"]));
            Response.Redirect((string)ViewState["UrlReferrer"]);

		}
		
	}
}
