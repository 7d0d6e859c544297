/*
 * Announcement list admin. The first load fills the category and department drop-downs from one
 * two-statement query. Delete removes the announcements whose ids were posted in hf_ids, then
 * rebinds the list, refreshes the announce cache prefix and shows a result message.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Portal.Admin
{
    public partial class Module_Mgr_Announce : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
                // Two statements in one round trip give Tables[0] for categories and Tables[1] for
                // departments.
                string sql = " select  id, catname from Portal_Announcementscat ; select  catname  from users_dept  ";
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                ddl_cat.DataSource = ds.Tables[0];
                ddl_cat.DataTextField = "catname";
                ddl_cat.DataValueField = "id";
                ddl_cat.DataBind();

                ddl_dept.DataSource = ds.Tables[1];
                ddl_dept.DataTextField = "catname";
                // Departments use their name as both the text and the value.
                ddl_dept.DataValueField = "catname";
                ddl_dept.DataBind();
                ddl_dept.DataBind();

            }


        }
        protected void btn_del_Click(object sender, EventArgs e)
        {

            string childSql = "";
            string ids = Request["hf_ids"];
            // Only an empty string stops here. A null (field not posted) goes on, and ToIdList
            // turns it into "-1".
            if (ids == "")
            {
                //do nothing
            }
            else
            {
                // The row delete is permanent.
                childSql += " delete from  Portal_Announcements  where itemid in (" + ToIdList(ids) + ")  ";
                if (childSql != "")
                {
                    DBHelper.Instance.ExeNonquery(childSql);
                    this.lv_lists.DataBind();
                    Helper.Refresh("cache_announce_list_");
                    Helper.Result(this, "操作成功");
                }
            }
        }

        /// <summary>
        /// Keeps only the parts that parse as integers. For example, "3, x,7" becomes "3,7". With
        /// nothing valid it returns "-1", which keeps the IN list valid and matches no item unless
        /// one has id -1.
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
