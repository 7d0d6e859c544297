/*
 * Master page whose constructor redirects the current response to ../accessdeny.aspx whenever
 * PortalHelper.isadmin is false.
 */
using System.Web;
using System.Web.UI.HtmlControls;

public class AdminAdminPage : System.Web.UI.MasterPage
{

    public AdminAdminPage()
    {
        if (!PortalHelper.isadmin)
        {
            HttpContext.Current.Response.Redirect("../accessdeny.aspx");
        }
    }
}
