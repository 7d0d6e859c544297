/*
 * News list admin. The first load fills the category drop-down, and Delete marks the posted item
 * ids as deleted instead of removing rows, then rebinds the list, refreshes the news cache prefix
 * and reports success.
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

namespace Portal.Admin
{
    public partial class Module_Mgr_News : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                string sql = " select  catid, catname from portal_newscategory   ";
                ddl_cat.DataSource = DBHelper.Instance.ExeDataSet(sql);
                ddl_cat.DataTextField = "catname";
                ddl_cat.DataValueField = "catid";
                ddl_cat.DataBind();
            }


        }
        protected void btn_del_Click(object sender, EventArgs e)
        {

            string childSql = "";
            string ids = Request["hf_ids"];
            // An empty hf_ids does nothing, while a missing one goes on with an id list of "-1".
            if (ids == "")
            {
                //do nothing
            }
            else
            {
                // A soft delete: rows stay in portal_news with isdeleted set to 1.
                childSql += " update portal_news set  isdeleted=1  where itemid in (" + ToIdList(ids) + ")  ";
                if (childSql != "")
                {
                    DBHelper.Instance.ExeNonquery(childSql);
                    this.lv_lists.DataBind();
                    Helper.Refresh("cache_news_list_");
                    Helper.Result(this, "操作成功");
                }
            }
        }

        /// <summary>
        /// Rebuilds the comma list from the parts that int.TryParse accepts, so " 12,abc,5" yields
        /// "12,5". An input with nothing valid yields "-1".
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
