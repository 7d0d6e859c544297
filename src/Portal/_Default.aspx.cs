/*
 * Sends every visitor straight to the theme-specific home page, building its name from the page
 * theme; for example, theme "blue" leads to portal/homepage_blue.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Portal
{
    /// <summary>
    /// 重定向到 portal/homepage.aspx
    /// </summary>
    public class _Default : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Redirect("portal/homepage_" + this.Page.Theme + ".aspx");
        }
    }
}
