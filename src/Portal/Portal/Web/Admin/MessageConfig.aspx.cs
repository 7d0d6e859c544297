/*
 * Manages message categories. New entries are inserted into portal_messagecat, the grid is
 * rebound, and on every postback the category cache is refreshed through MessageHelper.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
using System.Data.SqlClient;

namespace Portal.Admin
{
    public partial class MessageConfig : AdminDesignPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                Reback();
            }
            else
            {
                // Page_Load runs before click handlers, so this refresh reads the data as it stood
                // before any insert made in the same request.
                MessageHelper.RefreshMsgCategory();
            }
        }
        protected void Button2_Click(object sender, EventArgs e)
        {
            this.Response.Redirect(ViewState["UrlReferrer"].ToString());
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // needaudit is sent as the string "1" or "0". orderid is passed as raw text, so any
            // conversion is left to SQL Server.
            SqlParameter[] p = new SqlParameter[]{
                new SqlParameter("@catname", catname.Text),
                  new SqlParameter("@orderid", txt_orderid.Text),
                    new SqlParameter("@sendto", txt_sendto.Text),
                          new SqlParameter("@needaudit", cb_needaudit.Checked?"1":"0"),
            };
            string sql = " insert into portal_messagecat (catname, orderid,sendto,needaudit) values(@catname, @orderid, @sendto,@needaudit)";

            DBHelper.Instance.ExeNonquery(sql, p);

            this.GridView1.DataBind();
        }
    }
}
