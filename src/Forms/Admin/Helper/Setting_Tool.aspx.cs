/*
 * Site maintenance page for administrators. It edits the site title and the allowed-attachment
 * list, each stored in its own app_data XML file, and it empties a temp folder. It also truncates
 * every user table not named in a keep list, writes a full database backup to a dbback folder, and
 * replays a SQL script named after the database. The XML fields load only on the first request, so
 * posted edits are not overwritten by file values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
using System.Net.Mail;
using System.IO;
using System.Data.SqlClient;
using System.Text;

namespace Helpdesk.Admin
{
    public class Setting_Tool : AdmBase
    {
        protected System.Web.UI.WebControls.Button btn_back;
        protected System.Web.UI.WebControls.Button btn_del;
        protected System.Web.UI.WebControls.Button btn_install;
        protected System.Web.UI.WebControls.Button btn_clear;
        protected System.Web.UI.WebControls.TextBox txt_sitetitle;
        protected System.Web.UI.WebControls.Button btn_save_ext;
        protected System.Web.UI.WebControls.TextBox txt_attach;
        protected System.Web.UI.WebControls.Button btnSaveAttach;

        string portal = "~/app_data/portalconfig.xml";
        string ext = "~/app_data/allow_ext.xml";
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {

                #region portal

                // The values are read by key here but written back by row index in the click
                // handlers, so each key must stay in row 0 of its file.
                DataTable dt = Helper.ReadConfigXml(portal);
                txt_sitetitle.Text = Helper.ReadConfigValue(dt, "sitetitle").ToString();

                #endregion
                #region ext
                DataTable dt1 = Helper.ReadConfigXml(ext);
                txt_attach.Text = Helper.ReadConfigValue(dt1, "allow_ext").ToString();
                #endregion

            }

        }

        protected void btn_save_ext_Click(object sender, System.EventArgs e)
        {
            #region portal

            DataSet ds = Helper.Readxml(portal);
            // Writes row 0, column 1. If sitetitle is not the first row of portalconfig.xml,
            // another value is overwritten.
            ds.Tables[0].Rows[0][1] = txt_sitetitle.Text;

            ds.WriteXml(Server.MapPath(portal));
            #endregion
            Helper.Result(this, "操作成功");
        }
        protected void btnSaveAttach_Click(object sender, System.EventArgs e)
        {
            #region ext

            DataSet ds1 = Helper.Readxml(ext);
            // The same row-0 rule applies to allow_ext.xml.
            ds1.Tables[0].Rows[0][1] = txt_attach.Text;

            ds1.WriteXml(Server.MapPath(ext));
            #endregion


            Helper.Result(this, "操作成功");
        }
        protected void btn_clear_ext_Click(object sender, System.EventArgs e)
        {
            // Deleting and then creating the folder leaves an empty temp directory whether or not
            // it existed before. The recursive delete also removes nested folders.
            string path = Server.MapPath(AppHelper.GetAppPath() + "temp");
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            Helper.Result(this, "操作成功");

        }
        protected void btn_del_ext_Click(object sender, System.EventArgs e)
        {
            // All truncate statements are sent in one batch built by GetTable.
            string sql = GetTable();
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Refresh();
        }

        /// <summary>
        /// Builds one batch of "truncate table name ;" statements, one for each user table
        /// (sysobjects type 'U') whose lowercased name is not found in the text of keep_db.txt.
        /// </summary>
        public string GetTable()
        {
         string keepTables= File.ReadAllText(Server.MapPath("~/app_data/keep_db.txt"));
     

            string sql = "";
            SqlDataReader sdr = DBHelper.Instance.ExeDataReader(" select name from sysobjects where type='U' ");
            string tablename = "";
            while (sdr.Read())
            {
                // Names are lowercased before the check, so the keep file must list them in
                // lowercase to match.
                tablename = sdr["name"].ToString().ToLower() ;
                // Contains tests the whole file text, not individual lines. A table is kept
                // whenever its name occurs anywhere in the file, including inside a longer listed
                // name.
                if (keepTables.Contains(tablename))
                {
                }
                else
                {
                    sql += " truncate table "+ tablename + " ; ";
                }
            }

            return sql;
        }
       

        protected void btn_back_ext_Click(object sender, System.EventArgs e)
        {

            // "../dbback" resolves one level above this page's folder.
            if (!Directory.Exists(Server.MapPath("../dbback")))
            {
                Directory.CreateDirectory(Server.MapPath("../dbback"));
            }

            // The name carries a 14-digit yyyyMMddHHmmss stamp, so backups stay apart unless two
            // start in the same second.
            string bakfile = "../dbback/appform_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".bak";

            // The connection is only used to read the Database name from the connection string; it
            // is never opened.
            SqlConnection conn = new SqlConnection(Helper.GetCon());
            string dbName = conn.Database;
            // The path comes from the web server's MapPath, but BACKUP DATABASE writes to disk on
            // the database server, so that path must exist for the database server.
            string sql = " use " + dbName + "; backup database " + dbName + " to disk='" + Server.MapPath(bakfile) + "'";
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "操作成功,请保存数据库", bakfile);
        }

        /// <summary>
        /// Runs app_data/&lt;database&gt;.sql as a series of batches split on lines that hold only
        /// GO (case-insensitive, surrounding spaces ignored). Every batch runs on one open
        /// connection with a 3000-second timeout.
        /// </summary>
        protected void btn_install_ext_Click(object sender, System.EventArgs e)
        {

            SqlConnection con = new SqlConnection(Helper.GetCon());
            string txtfile = con.Database + ".sql";
            try
            {
                using (StreamReader file =
                    new StreamReader(Server.MapPath("~/app_data/" + txtfile))
                    )
                {
                    con.Open();
                    // Each pass of the outer loop builds one batch. The inner loop collects lines
                    // until a GO line or the end of the file, and the GO line itself is dropped.
                    while (!file.EndOfStream)
                    {
                        StringBuilder output = new StringBuilder();
                        SqlCommand command = con.CreateCommand();

                        while (!file.EndOfStream)
                        {
                            string line = file.ReadLine();
                            // Example: the lines "create table a(...)", " go " and "insert ..."
                            // produce two commands: the create, then the insert.
                            if (line != null && line.ToUpper().Trim().Equals("GO"))
                            {
                                break;
                            }
                            else
                            {
                                output.AppendLine(line);
                            }
                        }
                        command.CommandText = output.ToString();

                        command.CommandTimeout = 3000;
                        command.ExecuteNonQuery();

                    }
                } // End using StreamReader
                Helper.Result(this, "操作成功");

            }// End try
            catch (Exception exp)
            {
               // A failure stops the remaining batches. Earlier batches stay applied, since no
               // transaction is used, and the exception text is written into the response.
               Response.Write(string.Format("An error occured: {0}", exp.ToString()));
            }
            finally
            {
                if (con != null)
                {
                    try
                    {

                        // Runs whether the script succeeded or failed. Errors while closing are
                        // written to the response instead of being thrown.
                        con.Close();
                        con.Dispose();
                    }
                    catch (Exception exp)
                    {
                        Response.Write(string.Format("Could not close the connection.  Error was {0}", exp.ToString()));
                    }
                }
            }
        }
    }
}
