/*
 * On every load, it stores the current user's id in the public uid field and shows a_all_list only
 * when UserHelper.IsInAnyRoles accepts "administrators;powerusers".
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
    public partial class Menu: System.Web.UI.UserControl
    {
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid  = UserHelper.GetUserId;
            
            if (UserHelper.IsInAnyRoles("administrators;powerusers"))
            {
                a_all_list.Visible = true;
            }
            else
            {
                a_all_list.Visible = false;
            }
        }
    }
}
