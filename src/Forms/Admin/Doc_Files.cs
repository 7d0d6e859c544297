/*
 * Lists the documents in a folder and marks the selected ones as deleted. The delete button reads
 * a comma-separated id list posted in the hf_ids field and keeps only the entries that parse as
 * integers. It then flags those rows with isdelete=1 instead of removing them, rebinds the list
 * view, refreshes through Helper and reports success.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Portal.BLL;

namespace Portal.Admin
{
	public class Doc_Files : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lbl_foldername;
        protected System.Web.UI.WebControls.TextBox txt_filename;
        protected System.Web.UI.WebControls.Button Button1;
        protected System.Web.UI.WebControls.Button btn_del;
        protected System.Web.UI.WebControls.ListView lv_lists;
        protected System.Web.UI.WebControls.DataPager DataPager1;
        protected System.Web.UI.WebControls.SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, System.EventArgs e)
        {

            lbl_foldername.Text = HttpUtility.HtmlEncode(Server.UrlDecode(Request.QueryString["foldername"])) ;

		}
        protected void btn_del_Click(object sender, System.EventArgs e)
        {

            string sql = "";
            string itemids = Request["hf_ids"];

            // An empty hf_ids does nothing. A null value passes this test but is treated as an
            // empty string below, which yields no ids and so no SQL.
            if (itemids == "")
            {

            }
            else
            {
                List<string> ids = new List<string>();
                // Example: " 3, x,12" splits into " 3", " x" and "12". Trimming and parsing keep 3
                // and 12, so the statement ends with "in (3,12)".
                foreach (string id in (itemids ?? "").Split(','))
                {
                    int parsedId;
                    if (int.TryParse(id.Trim(), out parsedId))
                    {
                        ids.Add(parsedId.ToString());
                    }
                }
                if (ids.Count > 0)
                {
                    sql += " update portal_pagedoc set  isdelete=1  where id in (" + string.Join(",", ids) + ")  ";
                }

                // When none of the ids parsed, the list is not rebound and no message appears.
                if (sql != "")
                {
                    DBHelper.Instance.ExeNonquery(sql);
                    lv_lists.DataBind();
                    Helper.Refresh("portal_docs_");
                    Helper.Result(this, "操作成功");
                }
            }
        }
    }
}
