/*
 * Lists the current user's messages through a SqlDataSource. Just before each query the Selecting
 * handler puts the logged-in user's id into the @toid parameter, so which rows come back depends
 * on the data source's query using @toid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.Common; 
using Portal.UserControls;
namespace Portal.Portal
{
    public partial class appform_mymsg_lists : Basepage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        bool isall = false;
        bool _isfull = false;
        bool _isread = false;
        /// <summary>
        /// Runs on every select, including after paging or sorting, so the parameter always holds
        /// the user of the current request.
        /// </summary>
        protected void SqlDataSource1_Selecting(object sender, System.Web.UI.WebControls.SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@toid"].Value = UserHelper.GetUserId;
        }
    }
}
