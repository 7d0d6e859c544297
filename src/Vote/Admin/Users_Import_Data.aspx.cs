/*
 * Imports user rows from an uploaded Excel sheet into users_users by bulk copy. Page_Load builds,
 * for the "users" type, the target table name and a list of column mappings. The button handler
 * saves the upload under ../temp, reads it with ExcelHelper.ExcelToTable, optionally truncates the
 * table, and bulk-copies the rows using those mappings. Imported users with no password are then
 * given one fixed stored password value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using System.Data.SqlClient;

namespace helpdesk.helpdesk
{
    public class Users_Import_Data : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HiddenField hf_tablename;
        protected Label lbl_title;
        protected FileUpload FileUpload1;
        protected CheckBox cb_del;
        protected Button Button1;
        protected Button Button2;

        string title = "";
        string types = "";
        string tablename = "";
        /// <summary>
        /// Each entry is {database column, Excel header}. For example, {"username", "登录名"} copies
        /// the sheet column headed 登录名 into username.
        /// </summary>
        List<string[]> list = new List<string[]>();
        protected void Page_Load(object sender, EventArgs e)
        {
            types = Request.QueryString["types"];
            // Only "users" fills the table name and the mappings; any other value leaves both
            // empty.
            switch (types)
            {
                case "users":
                    title = "导入用户数据";
                    tablename = "users_users";
                    list.Add(new string[2] { "uid", "UID" });
                    list.Add(new string[2] { "username", "登录名" });
                    list.Add(new string[2] { "displayname", "显示名" });
                    list.Add(new string[2] { "StaffCode", "员工号" });
                    list.Add(new string[2] { "Tel", "电话" });
                    list.Add(new string[2] { "fax", "传真" });
                    list.Add(new string[2] { "email", "邮件" });
                    list.Add(new string[2] { "Title", "职务" });
                    list.Add(new string[2] { "Department", "部门" });
                    list.Add(new string[2] { "sex", "性别" });
                    list.Add(new string[2] { "Company", "公司组织" });
                    list.Add(new string[2] { "intro", "自我简介" });
                    break;
            }
            hf_tablename.Value = tablename;
            lbl_title.Text = title;

        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            string path = "";
            if (FileUpload1.HasFile)
            {
                // A second-resolution timestamp gives each upload its own file name.
                path = "../temp/" +   DateTime.Now.ToString("yyyyMMddHHmmss")+ ".xls";

                FileUpload1.SaveAs(Server.MapPath(path));
            }

          
            DataTable dt = ExcelHelper.ExcelToTable(path);
            // When the box is ticked, the whole target table is emptied before the import.
            if (cb_del.Checked)
            {
                DBHelper.Instance.ExeNonquery(" truncate table  " + tablename);
            }
            BulkCopy(tablename, dt);

            // This update applies only to rows whose password is null, which covers rows imported
            // without a password column. The message below gives users the password this value
            // corresponds to.
            string sql = " update users_users set password='CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C' where password is null ";
            DBHelper.Instance.ExeNonquery(sql);

            Helper.Result(this, "操作成功，新用户密码将被统一设置为123456");


        }

        /// <summary>
        /// Copies dtData into strTableName. KeepIdentity writes the sheet's UID values as they are
        /// instead of letting the database number the rows. Only the columns listed in list are
        /// mapped.
        /// </summary>
        public void BulkCopy(string strTableName, DataTable dtData)
        {
            string conn = Helper.GetCon("connectionString");

                using (SqlBulkCopy bcp = new SqlBulkCopy(conn, SqlBulkCopyOptions.KeepIdentity))
                {
                    bcp.DestinationTableName = strTableName;//目标表   

                    for (int i = 0; i < list.Count; i++)
                    {
                        bcp.ColumnMappings.Add(list[i][1], list[i][0]);
                    }

                    bcp.WriteToServer(dtData);
                    bcp.Close();
                }
 
        }
    }
}
