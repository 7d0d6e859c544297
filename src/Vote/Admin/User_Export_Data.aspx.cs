/*
 * Exports either the user table or the department table to an .xls file and redirects the browser
 * to it. Page_Load picks the title and query from the types query-string value on every request,
 * including the postback that runs Button1_Click. ExcelHelper writes the result set to
 * ../temp/<types>.xls.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using NPOI.HSSF.UserModel;
using System.Data.SqlClient;

namespace helpdesk.helpdesk
{
    public class User_Export_Data : AdmBase
    {
        protected HtmlForm form1;
        protected HiddenField hf_sql;
        protected Label lbl_title;
        protected Button Button1;
        protected Button Button2;

        string sql = "";
        string title = "";
        string types = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            types = Request.QueryString["types"];
            // An unrecognised or missing types value leaves both sql and title empty.
            switch (types)
            {
                case "users":
                    title = "导出系统用户列表";
                    sql = " select UID, UserName 登录名, displayName as 显示名, StaffCode as 员工号, Tel as 电话, fax 传真, email 邮件,Title as 职务, Department 部门, sex as 性别, Company as 公司组织, intro as 自我简介 from  users_users  order by uid asc ";
                    break;
                case "dept":
                    title = "导出系统部门列表";
                    sql = "  select  id, catname as 部门名称 from users_dept ";
                    break;
            }
            lbl_title.Text = title;
            // The query is also copied into a hidden field for the page markup. The export itself
            // uses the sql field set above.
            hf_sql.Value = sql;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            DataSet ds=DBHelper.Instance.ExeDataSet(sql);
            // The file name depends only on types, so each export of the same kind overwrites the
            // previous file.
            ExcelHelper.TableToExcel(ds.Tables[0], "../temp/" + types + ".xls");
            Response.Redirect("../temp/" + types + ".xls");
        }
 
    }
}
