/*
 * Edits the HTML content of one portal_singlepage row, chosen by the itemid query value. The base
 * class's CheckRight and Reback run before anything else. Users with the design, admin, poweruser
 * or write flag can load any item, while others load only rows whose uid is their own. Saving
 * writes the editor text back by itemid, then a script shows an alert and closes the window.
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
    public partial class SingPage : AdminWritePage
    {
        /// <summary>
        /// Stays "0" when the query has no itemid, which makes the save handler do nothing.
        /// </summary>
        public string itemid = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            CheckRight();
            Reback();
            if (Request.QueryString["itemid"] != null)
            {
                itemid = Request.QueryString["itemid"];
            }
            else
            {
                // Without an itemid, nothing is loaded.
                return;
            }

            if (!Page.IsPostBack)
            {

                // Any one of these flags lifts the owner filter.
                if (maydesign || isadmin || ispoweruser || maywrite)
                {
                    sql = "  select contents from portal_singlepage where itemid=@itemid ";
                }
                else
                {
                    // Other users match only rows with their own uid, so another user's item
                    // returns null.
                    sql="  select contents from portal_singlepage where itemid=@itemid and uid="+userId;
                }
                SqlParameter[] selectPrams = { new SqlParameter("@itemid", itemid) };
                object o = DBHelper.Instance.ExeScalar(sql, selectPrams); 
                // No match leaves the editor empty.
                if(o!=null)
                detail.Text = o.ToString();
 
            }

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            //保存

            if (itemid != "0")
            {


                SqlParameter[] prams = { new SqlParameter("@contents", detail.Text), new SqlParameter("@itemid", itemid) };
                DBHelper.Instance.ExeNonquery("update portal_singlepage set contents=@contents where itemid=@itemid", prams);

                // Registered under the key "clo"; the script alerts success, then closes the
                // browser window.
                Page.RegisterClientScriptBlock("clo", "<script>alert('操作成功');window.opener='';window.open('','_self');window.close();</script>");

            }

        }
    }
}
