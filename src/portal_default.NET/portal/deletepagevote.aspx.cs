/*
 * Soft-deletes one survery_lists row: the button sets isdelete=1 for the query string id and
 * leaves the row in the table.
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
using Portal.BLL;

namespace Portal.Portal
{
    public partial class deletepagevote : System.Web.UI.Page
    {
        protected void Page_Load(object sender, System.EventArgs e)
        {

        }

        protected void btn_del_Click(object sender, System.EventArgs e)
        {
            // int.Parse throws on a missing or non-numeric id, so no update runs and no success
            // message is shown.
            DBHelper.Instance.ExeNonquery(" update survery_lists set isdelete=1 where id=" + int.Parse(Request.QueryString["id"]));
            Helper.Result(this, "操作成功"); 
        }
    }
}
