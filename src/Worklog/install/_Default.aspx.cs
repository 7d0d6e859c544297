/*
 * Runs the first-time setup. From the server, database, user and password boxes it builds two SQL
 * Server connection strings: one for the target database and one for master. The click handler
 * checks the input, a lock.txt marker and write access, then drops and recreates the database
 * through master and runs app_data/portal.sql batch by batch. It then rewrites web.config with the
 * new connection string and application path, writes lock.txt and redirects up one level. The
 * helpers report failure by returning false or by swallowing the exception, and the handler stops
 * at the first false.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Data.SqlClient;
using System.IO;
using System.Text;
namespace Helpdesk.Install
{
    /// <summary>
    /// 安装脚本
    /// </summary>
    public class _Default : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox svr;
        protected TextBox db;
        protected TextBox uid;
        protected TextBox pwd;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {



        }
        protected void Button1_Click(object sender, EventArgs ee)
        {
            string appname = Request.ApplicationPath;
            // ApplicationPath is "/" for a site root and, for example, "/worklog" for a virtual
            // directory. Appending the slash turns the latter into "/worklog/", matching the root
            // form.
            if (!appname.EndsWith("/"))
            {
                appname += "/";
            }

            string filename = "portal.sql";
            string conn = " server=" + svr.Text + "; database=" + db.Text + "; uid=" + uid.Text + "; pwd=" + pwd.Text + ";";
            string conn_m = " server=" + svr.Text + "; database=master; uid=" + uid.Text + "; pwd=" + pwd.Text + ";";
            // These checks run after the strings are built, and only server, user and password
            // must be non-empty.
            if (svr.Text == "" || uid.Text == "" || pwd.Text == "")
            {
                Helper.Result(this, "参数无法为空");
                return;
            }
            // lock.txt is written only at the end of a full run, so its presence means setup
            // already finished, and it blocks a rerun that would drop the database.
            bool locked = File.Exists(Server.MapPath("lock.txt"));
            if (locked)
            {

                Helper.Result(this, "请先删除install下的lock.txt文件");
                return;
            }
            try
            {
                // Writing a probe file into the install folder tests write access before anything
                // destructive happens, since the later lock.txt write needs the same right. The
                // probe file is left in place.
                File.WriteAllText(Server.MapPath("test_right.txt"), "test");
            }
            catch
            {

                Helper.Result(this, "系统无权写入文件夹权限，请给予文件夹读写权限。");
                return;
            }
            // Connecting to master confirms the server and credentials even when the target
            // database does not exist yet.
            if (!CheckDb(conn_m))
            {
                Helper.Result(this, "系统无法连接数据库");
                return;
            }
            //先删除数据库，在创造新的
            try
            {
                // On a first install there is no database, so the drop fails. DeleteDatabase and
                // this catch both ignore that, and creation goes ahead.
                DeleteDatabase(conn_m, db.Text);
            }
            catch { }
            if (!CreateDatabase(conn_m, db.Text))
            {
                Helper.Result(this, "系统无法创建数据库");
                return;
            }
            SqlConnection conn1 = null;
            try
            {
                using (StreamReader reader = new StreamReader(Server.MapPath("~/app_data/" + filename)))
                {
                    Response.Write("Connecting to SQL Server database...<BR>");
                    conn1 = new SqlConnection(conn);
                    conn1.Open();
                    // The script is split into batches at lines whose trimmed, upper-cased text is
                    // exactly GO, because GO is a client-side separator that SQL Server would
                    // reject inside a command. For example, the lines "CREATE TABLE a(...)", "go",
                    // "INSERT ..." run as two commands, and the GO line itself is never sent.
                    while (!reader.EndOfStream)
                    {
                        StringBuilder queryString = new StringBuilder();
                        SqlCommand cmd = conn1.CreateCommand();

                        while (!reader.EndOfStream)
                        {
                            var line = reader.ReadLine();
                            if (line != null && line.ToUpper().Trim().Equals("GO"))
                            {
                                break;
                            }
                            queryString.AppendLine(line);
                        }
                        cmd.CommandText = queryString.ToString();
                        // CommandTimeout is in seconds, so each batch may run for up to 3000
                        // seconds (50 minutes).
                        cmd.CommandTimeout = 3000;
                        cmd.ExecuteNonQuery();
                    }

                }
                Response.Write("T-SQL file executed successfully");
            }
            catch (Exception ex)
            {
                // A failing batch stops the script there, prints the exception and ends the
                // handler, leaving web.config and lock.txt untouched. Batches that already ran
                // stay applied, since there is no enclosing transaction.
                Response.Write(string.Format("An error occured: {0}", ex.ToString()));
                return;
            }

            finally
            {
                // The finally block closes the connection on both paths, including the early
                // return in the catch.
                if (conn1 != null)
                {
                    try
                    {
                        conn1.Close();
                        conn1.Dispose();


                    }
                    catch (Exception ee1)
                    {
                        Response.Write(string.Format("Could not close the connection.  Error was {0}", ee1.ToString()));
                    }
                }

            }
            // WriteWebConfig returns true if either the connection string or the apppath setting
            // was found and updated.
            if (!WriteWebConfig(Server.MapPath("~/web.config"), conn, appname))
            {
                Helper.Result(this, "系统无法写入web.config");
                return;
            }
            // Writing the lock before redirecting disables the installer from the next request on.
            File.WriteAllText(Server.MapPath("lock.txt"), "1");
            Response.Redirect("../");
        }
        /// <summary>
        /// 修改web.config系统配置文件
        /// </summary>
        /// <param name="FileName">文件路径：如：E:/test/web.config</param>
        /// <returns></returns>
        public static bool WriteWebConfig(string FileName, string conn, string appname)
        {
            try
            {
                // changed becomes true when at least one of the two entries is found; both are not
                // required.
                bool changed = false;
                XmlDocument xmlDoc = new XmlDocument();
                // With a null XmlResolver, the loader does not fetch external DTDs or entities
                // that the file references.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(FileName);//载入web.config文件
                // Only the first add element whose name is "connectionstring", in any letter case,
                // is updated before the loop breaks. If the connectionStrings or appSettings
                // section is missing, the indexer yields null, the loop throws, and the catch
                // returns false.
                foreach (XmlNode node in xmlDoc["configuration"]["connectionStrings"].ChildNodes)
                {

                    if (node.Name == "add")
                    {
                        if (node.Attributes["name"].Value.ToLower() == "connectionstring")
                        {
                            node.Attributes["connectionString"].Value = conn;
                            changed = true;
                            break;
                        }
                    }

                }
                foreach (XmlNode node in xmlDoc["configuration"]["appSettings"].ChildNodes)
                {


                    if (node.Name == "add")
                    {
                        if (node.Attributes["key"].Value.ToLower() == "apppath")
                        {
                            node.Attributes["value"].Value = appname;
                            changed = true;
                            break;
                        }
                    }

                }
                // The file is saved even when nothing matched, and false is then returned after
                // saving.
                xmlDoc.Save(FileName);

                return changed;

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 测试sql数据库能否创建连接
        /// </summary>
        /// <param name="conn">连接字符串</param>
        /// <returns></returns>
        public static bool CheckDb(string conn)
        {
            try
            {
                // Opening the connection proves the server is reachable and the login is accepted,
                // and any exception maps to false.
                System.Data.SqlClient.SqlConnection myConn = new System.Data.SqlClient.SqlConnection(conn);
                myConn.Open();
                myConn.Close();
                return true;
            }
            catch (Exception)
            {
                return false;

            }
        }

        /// <summary>
        /// sqlserver删除数据库
        /// </summary>
        /// <param name="conn">连接字符串</param>
        /// <param name="dbname">数据库名称</param>
        public static void DeleteDatabase(string conn, string dbname)
        {
            // The name goes into the SQL text inside brackets with ] doubled, so a]b becomes
            // [a]]b]. The backup-history call takes the name as a parameter instead, because a
            // parameter cannot stand for an object name in ALTER or DROP. SINGLE_USER WITH
            // ROLLBACK IMMEDIATE disconnects other sessions so that DROP can proceed.
            string deletesql = string.Format("EXEC msdb.dbo.sp_delete_database_backuphistory @database_name = @dbname; ALTER DATABASE [{0}] SET SINGLE_USER WITH ROLLBACK IMMEDIATE; DROP DATABASE [{0}]", (dbname ?? "").Replace("]", "]]"));
            try
            {
                System.Data.SqlClient.SqlConnection myConn = new System.Data.SqlClient.SqlConnection(conn);

                System.Data.SqlClient.SqlCommand comm = new System.Data.SqlClient.SqlCommand(deletesql);
                comm.Parameters.AddWithValue("@dbname", dbname ?? "");
                comm.Connection = myConn;
                myConn.Open();
                comm.ExecuteNonQuery();
                myConn.Close();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="conn">连接字符串</param>
        /// <param name="dbname">数据库名称</param>
        /// <returns></returns>
        public static bool CreateDatabase(string conn, string dbname)
        {

            // This uses the same bracket quoting as DeleteDatabase and creates the database with
            // server defaults.
            string createsql = string.Format("CREATE DATABASE [{0}] ", (dbname ?? "").Replace("]", "]]"));
            try
            {
                System.Data.SqlClient.SqlConnection myConn = new System.Data.SqlClient.SqlConnection(conn);

                System.Data.SqlClient.SqlCommand comm = new System.Data.SqlClient.SqlCommand(createsql);
                comm.Connection = myConn;
                myConn.Open();
                comm.ExecuteNonQuery();
                myConn.Close();
                // Any exception, such as the name already being taken, makes the method return
                // false.
                return true;
            }
            catch (Exception)
            {
                return false;

            }
        }


    }
}
