/*
 * Creates a new page node in the portal tree. On first load, Reback saves the referrer so Cancel
 * can return there. With t=quick, the node is inserted under the node given by treeid and copies
 * its module and tab; a script then reloads the parent window and closes the layer dialog that
 * hosts this page. Otherwise, the tab is looked up from the module id in mid, the node is inserted
 * under treeid (or under 0 when treeid is absent), and the browser goes to that tab's portal page.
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
    public class blankpage : AdminPoweruserPage
    {
        protected System.Web.UI.WebControls.TextBox txt_pagename;
        protected System.Web.UI.WebControls.TextBox txt_pageurl;
        protected System.Web.UI.WebControls.Button btn_Submit;
        protected System.Web.UI.WebControls.Button Button2;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                Reback();
            }
        }

        public void CancelBtn_Click(object sender, EventArgs e)
        {
            Response.Redirect((string)ViewState["UrlReferrer"]);
        }

        protected void btn_Submit_Click(object sender, System.EventArgs e)
        {
            if (Request.QueryString["t"] == "quick")
            {
                // treeid must be present and an integer here, and a row with that id must exist,
                // because Rows[0] is read without checking the count.
                string sql2 = " select id,tabid, moduleid from portal_pages where id=" + int.Parse(Request.QueryString["treeid"]);
                DataSet ds = DBHelper.Instance.ExeDataSet(sql2);
                string tabid = ds.Tables[0].Rows[0]["tabid"].ToString();
                string modulesid = ds.Tables[0].Rows[0]["moduleid"].ToString();

                // The new node gets the parent id, the typed name and URL, the fixed 0 argument,
                // the page type from "types", and the parent's module and tab ids.
                PageTreeHelper.InsertPage(int.Parse(Request.QueryString["treeid"]),
                txt_pagename.Text, txt_pageurl.Text, 0, Request.QueryString["types"], modulesid, tabid, "");
                this.Page.RegisterClientScriptBlock("close", "<script> parent.location.reload(); var index = parent.layer.getFrameIndex(window.name);parent.layer.close(index); </script>");

            }
            else
            {
                // moduleId is parsed from mid in the base constructor and is 0 when mid is absent.
                // A matching module row must exist, or ToString on the scalar fails.
                string tabid = DBHelper.Instance.ExeScalar(" select tabid from portal_modules where moduleid=" + moduleId).ToString();
                PageTreeHelper.InsertPage(Request.QueryString["treeid"] == null ? 0 : int.Parse(Request.QueryString["treeid"]),
               txt_pagename.Text, txt_pageurl.Text, 0, Request.QueryString["types"], Request.QueryString["mid"], tabid, "");
                Response.Redirect("../portal/default.aspx?tabid=" + tabid);
            }
        }
    }
}
