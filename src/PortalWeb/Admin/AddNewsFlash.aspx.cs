/*
 * Lets an admin set the short title and picture path of an existing news item. The first load
 * reads the row named by the id query parameter and fills the form. The button writes both values
 * back to that row.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Portal.Admin
{
    public class AddNewsFlash : System.Web.UI.Page
    {
        protected TextBox txttitle;
        protected TextBox image_small;
        protected TextBox image_big;
        protected RadioButtonList RadioButtonList1;
        protected Panel pnl0;
        protected Panel pnl1;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                InitPnl();
                if (Request.QueryString["id"]!=null)
                {
                    Button1.Text = "更新";
                    // The id goes through int.Parse before it is put into the query.
                    SqlDataReader reader = DBHelper.Instance.ExeDataReader(" select itemid,title,littletitle,picpath from portal_news where itemid=" + int.Parse(Request.QueryString["id"]));
                    // HasRows is checked after Read, so a missing item leaves the form empty
                    // before the reader is closed.
                    reader.Read();
                    if (reader.HasRows)
                    { 
                        string title=reader["title"].ToString();
                        string littletitle=reader["littletitle"].ToString();
                            
                        string picpath=reader["picpath"].ToString();

                        image_small.Text = picpath;
                        

                        // The short title is shown when present; otherwise the full title is
                        // shown.
                        if (string.IsNullOrEmpty(littletitle))
                        {
                            txttitle.Text = title;
                        }
                        else
                        {
                            txttitle.Text = littletitle;
                        }
                        
                    }
                    reader.Close();
                }
            }
        }
        public void InitPnl()
        {
            // Radio value "1" shows the second panel; any other value shows the first.
            if (RadioButtonList1.SelectedItem.Value == "1")
            {
                pnl0.Visible = false;
                pnl1.Visible = true;
            }
            else
            {
                pnl0.Visible = true;
                pnl1.Visible = false;
            }
        }
        protected void RadioButtonList1_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitPnl();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // Without an id query parameter the button does nothing.
            if (Request.QueryString["id"] != null)
            {
                string strsql;
                int id = int.Parse(Request.QueryString["id"]);
                // The title and path are passed as parameters; the id is concatenated after
                // int.Parse.
                strsql = " update portal_news set littletitle=@littletitle, picpath=@picpath where itemid=" + id + "";
                using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
                {
                    SqlCommand cmd = new SqlCommand(strsql, conn);
                    cmd.Parameters.AddWithValue("@littletitle", txttitle.Text);
                    cmd.Parameters.AddWithValue("@picpath", image_small.Text);
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                // Shows a success message with the news module management page as the follow-up
                // target.
                Helper.Result(this, "操作成功", "Module_Mgr_News.aspx");

            }
        }
    }
}
