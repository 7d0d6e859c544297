/*
 * Admin page that moves several users into one department at once. The dropdown is filled with
 * department names, and each name is used as both text and value. update_Click applies the chosen
 * name to every user id in the comma-separated "uids" query value. Ids that do not parse as
 * integers are skipped. All updates then run as one batch that shares a single @department
 * parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web.UI.WebControls;

namespace Vote.Admin
{
    public class EditUser_batch : AdmBase
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected DropDownList ddl_dept;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                DataSet ds_dept = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");
                ddl_dept.DataSource = ds_dept;
                ddl_dept.DataTextField = "catname";
                ddl_dept.DataValueField = "catname";
                ddl_dept.DataBind();
            }
        }
        protected void update_Click(object sender, EventArgs e)
        {
            StringBuilder sqlstr = new StringBuilder();
            string uids = "";
            string dept = ddl_dept.SelectedItem.Value;
            if (!string.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                uids=Request.QueryString["uids"];
                string[] uids_array=uids.Split(',');
                foreach(string temp in uids_array)
                {
                    int uid;
                    if (int.TryParse(temp, out uid))
                    {
                        // Each parsed id adds its own UPDATE statement; for example, uids=3,x,5
                        // yields statements for 3 and 5 only.
                        sqlstr.Append("  update users_users set    department=@department   where uid=" + uid);
                    }
                }
                // When no id parsed, nothing is executed and no message is shown.
                if (sqlstr.ToString() != "")
                {
                    DBHelper.Instance.ExeNonquery(sqlstr.ToString(), new SqlParameter[] { new SqlParameter("@department", dept) });
                    Helper.Result(this, "操作成功");
                }
            }
        }


    }
}
