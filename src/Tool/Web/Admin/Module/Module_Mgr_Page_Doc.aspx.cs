/*
 * Page-document admin. The drop-down lists pages whose type is 'pagedoc', and Delete flags the
 * posted document ids with isdelete=1, rebinds the list, refreshes the "portal_docs_" cache prefix
 * and shows a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Portal.Admin
{
    public partial class Module_Mgr_Page_Doc : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                // Only pages of type 'pagedoc' are offered, with id as the value.
                string sql = "  select id,pagename from portal_pages where types='pagedoc'  ";
                ddl_cat.DataSource = DBHelper.Instance.ExeDataSet(sql);
                ddl_cat.DataTextField = "pagename";
                ddl_cat.DataValueField = "id";
                ddl_cat.DataBind();
            }


        }
        protected void btn_del_Click(object sender, EventArgs e)
        {

            string childSql = "";
            string ids = Request["hf_ids"];
            // An empty field skips the update. A null field continues, and its id list becomes
            // "-1".
            if (ids == "")
            {
                //do nothing
            }
            else
            {
                // The flag column here is isdelete, and the rows remain in portal_pagedoc.
                childSql += " update portal_pagedoc set  isdelete=1  where id in (" + ToIdList(ids) + ")  ";
                if (childSql != "")
                {
                    DBHelper.Instance.ExeNonquery(childSql);
                    this.lv_lists.DataBind();
                    Helper.Refresh("portal_docs_");
                    Helper.Result(this, "操作成功");
                }
            }
        }

        /// <summary>
        /// Splits on commas and keeps each integer-parsable part in its canonical form, for example
        /// "007" becomes "7". If no part parses, "-1" is returned so the IN clause still has one
        /// value.
        /// </summary>
        private static string ToIdList(string ids)
        {
            List<string> list = new List<string>();
            foreach (string part in (ids ?? "").Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    list.Add(id.ToString());
                }
            }
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "-1";
        }
    }
}
