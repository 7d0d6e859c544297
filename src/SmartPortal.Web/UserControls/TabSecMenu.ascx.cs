/*
 * Copies the sectype, tabid and roletype query-string values into public fields on each page load,
 * exposing them to other code.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Portal.UserControls
{
    public partial class TabSecMenu : System.Web.UI.UserControl
    {
        public string sectype = "";
        public string tabid = "";
        public string roletype = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            // A missing parameter yields null here, replacing the empty-string default.
            sectype = Request.QueryString["sectype"];
            tabid = Request.QueryString["tabid"];
            roletype = Request.QueryString["roletype"];
        }
    }
}
