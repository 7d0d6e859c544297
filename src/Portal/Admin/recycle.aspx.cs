/*
 * Recycle-bin landing page; Page_Load is empty, so its four labels show only what markup sets.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
namespace Portal.Admin
{
    public partial class Recycle : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
