/*
 * Page class that holds only its form field and has no server-side logic.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace Portal.Portal
{
    public class ajax_click : System.Web.UI.Page
    {
        protected HtmlForm form1;
    }
}
