/*
 * Imports employee accounts from an uploaded Excel workbook into users_users. The upload is saved
 * under the application's temp folder, then opened through OLE DB, with Jet for .xls and ACE for
 * .xlsx. The sheet list is checked for the expected worksheet before any data is read. If the
 * delete box is ticked, every user except the current login is removed first. Each row with a
 * non-empty login name is then inserted, or updated if that username already exists, by one SQL
 * batch per row, and the outcome is reported through Helper.Result.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace Vote.Admin
{
    public partial class Imports_Excel_Users : AdmBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btnUpload_Click(object sender, EventArgs e)
        {
             
            // An empty FileName means no file was picked, so the handler stops before anything is
            // written to disk.
            if (string.IsNullOrEmpty(fudExcel.FileName))
            {
                Helper.Result(this, "请选择上传文件！");
                return;
            }
            //判断上传文件的扩展名是否是"xls" 
            string strFileType = System.IO.Path.GetExtension(fudExcel.FileName);
            // The comparison is case-sensitive, so only the lowercase extensions ".xls" and
            // ".xlsx" pass.
            if (strFileType != ".xls" && strFileType != ".xlsx")
            {
                Helper.Result(this, "上传文件扩展必须是(xls/xlsx)文件！");
                return;
            }

            string path = string.Empty;
            string virpath = AppHelper.GetAppPath() + "temp/";
            string dirpath = Server.MapPath(virpath);
            // A 14-digit timestamp at second resolution is prepended to the file name. Uploads of
            // the same name in different seconds therefore get different paths.
            string fileName = DateTime.Now.ToString("yyyyMMddHHmmss") + System.IO.Path.GetFileName(fudExcel.FileName);
            path = dirpath + fileName;
            fudExcel.SaveAs(path);
            //当文件中没有“员工模板”工作表时，hasTable为false
            bool hasTable = false;
            System.Data.DataTable dt = new System.Data.DataTable();
            // OLE DB reports Excel worksheets with a trailing "$" in TABLE_NAME, so the sheet is
            // matched and queried with that suffix.
            string table = "员工模板$";//excel表格名
            string connString = "";
            #region  读excel表

            // The ".xls" branch uses Jet 4.0 with Excel 8.0, and any other file uses ACE 12.0.
            // HDR=YES makes the first sheet row supply the column names read in the loop below.
            if (path.ToLower().EndsWith(".xls"))
            {
                connString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + path + "';Extended Properties='Excel 8.0;HDR=YES' ";
            }
            else
            {
                connString = "Provider=Microsoft.Ace.OleDb.12.0;Data Source='" + path + "';Extended Properties='Excel 12.0;HDR=YES' ";
            }

            OleDbConnection conn = new OleDbConnection(connString);
            conn.Open();
            // The restriction array keeps only schema rows of type TABLE. Column 2 of each row
            // holds the sheet name compared below.
            System.Data.DataTable excelSheets = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            conn.Close();
            if (excelSheets.Rows.Count > 0)
            {
                foreach (DataRow dr in excelSheets.Rows)
                {
                    // The match is exact, so a sheet whose name differs in spacing or characters
                    // is not found and the import is refused.
                    if (dr[2].ToString() == table)//防止excel中没有员工模板工作表
                    {
                        hasTable = true;//如果excel中含员工模板工作表就标记为true
                        break;
                    }

                }
            }

            string user_username = "";
            string user_displayname = "";
            string user_password = "";
            string user_staffcode = "";
            string user_department = "";
            string user_email = "";
            string user_tel = "";
            //开始循环把excel中的数据导入到数据库中
            string childSql = "";
            if (hasTable)
            {
                // The adapter is given the connection string, so it opens and closes its own
                // connection for the fill.
                OleDbDataAdapter da = new OleDbDataAdapter("select * from [" + table + "]", connString);
                da.Fill(dt);
                // The delete runs before any row is imported. It keeps only the account whose
                // username equals the current login name; concatenating "" turns a null login into
                // an empty string.
                if (cb_deletemember.Checked)
                {
                    DBHelper.Instance.ExeNonquery(" delete from users_users where username<>@loginname", new SqlParameter[] { new SqlParameter("@loginname", UserHelper.GetLoginName + "") });
                }
                foreach (DataRow dr in dt.Rows)
                {
                    user_username = dr["登录名"].ToString().Trim();
                    // An empty display-name cell falls back to the login name.
                    user_displayname = dr["显示名"].ToString().Trim() == "" ? user_username : dr["显示名"].ToString().Trim();
                    // The trimmed password cell, even when it is empty, goes through
                    // Helper.Encrypt before it is stored.
                    user_password = Helper.Encrypt(dr["密码"].ToString().Trim());
                    user_staffcode = dr["员工号"].ToString().Trim();
                    user_department = dr["部门"].ToString().Trim();
                    user_email = dr["邮件"].ToString().Trim();
                    user_tel = dr["电话"].ToString().Trim();

                    // Rows without a login name are skipped without any message.
                    if (user_username != "")
                    {


                        // The batch is keyed on username. An existing user has every column
                        // overwritten, including the password, with the sheet's values.
                        childSql = @" 
                        
                        if(not exists( select * from users_users where username=@username))
                        begin
                          insert into users_users(username,displayname,password,staffcode,department,email, tel )
                          values(@username , @displayname , @password , @staffcode , @department ,  @email , @tel) 
                       
                        end
                 
                  else
                       begin
                         update users_users set displayname=@displayname , password=@password , staffcode=@staffcode, department=@department ,  email=@email , tel=@tel  where username=@username
                      end ;
                      
                      ";

                        SqlParameter[] p = new SqlParameter[]{
                            new SqlParameter("@username", user_username),
                            new SqlParameter("@displayname", user_displayname),
                            new SqlParameter("@password", user_password + ""),
                            new SqlParameter("@staffcode", user_staffcode),
                            new SqlParameter("@department", user_department),
                            new SqlParameter("@email", user_email),
                            new SqlParameter("@tel", user_tel),
                        };
                        DBHelper.Instance.ExeNonquery(childSql, p);
                    }
                }
                // The success message and the redirect to the user list come only after every row
                // has been processed.
                Helper.Result(this, "导入成功", "Users_Lists.aspx");
            }
            else
            {
                Helper.Result(this, "没有找到‘员工模板’工作表");
            }
            #endregion

        }
    }
}
