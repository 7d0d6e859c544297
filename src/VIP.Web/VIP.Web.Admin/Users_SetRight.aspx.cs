/*
 * Assigns roles either to one user (query-string id) or to a batch of users (comma-separated
 * query-string uids) through a two-list mover control. For a single user, all roles from
 * UsersHelper.GetAllRoles go to the left list minus the roles the user already holds; those held
 * roles are put into the right list by startup script, and saving hands the right-hand list to
 * UsersHelper.UpdateUserRoles. For a batch, the left list holds every role. Saving adds each
 * chosen role to each user only where that pair does not already exist, whereas reset first
 * deletes the users' existing roles and then inserts the chosen ones.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Vote.Admin
{
    public class Users_SetRight : AdmBase
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Label lbl_username;
        protected Zalvatro.Controls.xMover ctlRoles;
        protected Button Button1;
        protected Button reset;

        /// <summary>
        /// Set from the query string on every request. A positive value selects single-user mode in
        /// both Page_Load and Button1_Click.
        /// </summary>
        private int uid = 0;
        /// <summary>
        /// The raw comma-separated id list for batch mode. It is split and each part parsed only
        /// when SQL is built.
        /// </summary>
        private string uids = "";


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                uid = int.Parse(Request.QueryString["id"]);
            }
            if (!string.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                uids = Request.QueryString["uids"];
            }

            if (!Page.IsPostBack)
            {
                //获取全部角色，再从中移除已加入的角色列表
                DataTable dt_all = UsersHelper.GetAllRoles();
                ArrayList arrLeft = new ArrayList();


                foreach (DataRow row in dt_all.Rows)
                {
                    arrLeft.Add(row["rolename"].ToString());
                }

                if (uid > 0)
                {
                    DataTable dt = UsersHelper.GetUserInfoById(uid);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow row = dt.Rows[0];
                        lbl_username.Text = row["displayname"].ToString();
                    }

                    reset.Visible = false;

                    // The user's roles come back as one ';'-separated string. For example,
                    // "Admin;Editor" splits into two role names.
                    string[] arrRights = UsersHelper.GetUserRolesString(uid).Split(new char[] { ';' });

                    string script = "<script>";
                    foreach (string role in arrRights)
                    {
                        // Each held role is added to the right-hand list box on the client, whose
                        // element id is the control's ClientID plus "_rightlstbox".
                        script += "AddListItem( document.getElementById('" + ctlRoles.ClientID + "_rightlstbox') ,'" + role + "', '" + role + "');";
                        // ArrayList.Remove drops the first matching name and does nothing if the
                        // role is not in the full list.
                        arrLeft.Remove(role);


                    }
                    script += "</script>";


                    ctlRoles.LeftListDataSource = arrLeft;
                    ctlRoles.RightListDataSource = arrRights;
                    ctlRoles.DataBind();
                    Page.RegisterStartupScript("registerSelected", script);
                }
                // Batch mode binds only the left list. The confirm message warns that updating
                // roles keeps the users' existing roles.
                if (!string.IsNullOrEmpty(uids))
                {
                    ctlRoles.LeftListDataSource = arrLeft;
                    ctlRoles.DataBind();


                    Button1.Attributes.Add("onclick", "return confirm('更新角色会保留原有角色');");
                    reset.Visible = true;
                }
            }
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            ArrayList roles = new ArrayList();
            // The chosen roles are read from the text of the right-hand items as posted back.
            foreach (ListItem li in ctlRoles.RightItems)
            {
                roles.Add(li.Text);
            }
            String[] userroles = (String[])roles.ToArray(Type.GetType("System.String"));
            if (uid > 0)
            {
                UsersHelper.UpdateUserRoles(uid, userroles);


                Page.RegisterClientScriptBlock("close", "<script>alert('操作成功');window.location=window.location;</script>");
            }
            else
            {
                if (uids != "")
                {
                    string[] ids = uids.Split(',');

                    string sql = "";
                    // Every role is paired with every id. For example, roles {A, B} and uids "3,5"
                    // give four guarded inserts. Empty role names and ids that do not parse are
                    // skipped.
                    foreach (string role in userroles)
                    {
                        foreach (string id in ids)
                        {
                            int idValue;
                            if (role != "" && int.TryParse(id, out idValue))
                            {
                                string safeRole = role.Replace("'", "''");
                                // The IF NOT EXISTS guard makes repeated saves add nothing for
                                // pairs that are already present.
                                sql += " if(not exists(select * from users_usersinroles where uid=" + idValue + " and rolename='" + safeRole + "' ))\r\n                        begin\r\n                        insert into users_usersinroles(uid,rolename) values(" + idValue + ",'" + safeRole + "' )\r\n                        end ";
                            }
                        }
                    }
                    if (sql != "")
                    {
                        DBHelper.Instance.ExeNonquery(sql);
                        // The success message and reload appear only when at least one statement
                        // was built.
                        Page.RegisterClientScriptBlock("close", "<script>alert('操作成功，请关闭页面');window.location=window.location;</script>");
                    }
                }
            }
        }
        protected void reset_Click(object sender, EventArgs e)
        {
            if (uids != "")
            {

                // Removing all current roles first is what makes reset replace the batch's roles
                // rather than add to them.
                DBHelper.Instance.ExeNonquery(" delete from users_usersinroles where uid in (" + SafeIds(uids) + ") ");

                ArrayList roles = new ArrayList();
                foreach (ListItem li in ctlRoles.RightItems)
                {
                    roles.Add(li.Text);
                }
                String[] userroles = (String[])roles.ToArray(Type.GetType("System.String"));

                string[] ids = uids.Split(',');

                string sql = "";
                foreach (string role in userroles)
                {
                    foreach (string id in ids)
                    {
                        int idValue;
                        if (role != "" && int.TryParse(id, out idValue))
                        {
                            // These inserts have no existence guard because the delete above has
                            // already cleared the rows.
                            sql += "  insert into users_usersinroles(uid,rolename) values(" + idValue + ",'" + role.Replace("'", "''") + "' );   ";
                        }
                    }
                }
                if (sql != "")
                {
                    DBHelper.Instance.ExeNonquery(sql);
                }
                // Unlike Button1_Click, this message and reload are shown even when no role was
                // chosen.
                Page.RegisterClientScriptBlock("close", "<script>alert('操作成功，请关闭页面');window.location=window.location; </script>");
            }
        }

        /// <summary>
        /// Keeps the integer parts of the comma-separated list. For example, "3, 5,a" becomes
        /// "3,5", and the result is "" when none parse.
        /// </summary>
        private static string SafeIds(string ids)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(ids)) return "";
            foreach (string s in ids.Split(','))
            {
                int n;
                if (int.TryParse(s.Trim(), out n))
                {
                    if (sb.Length > 0) sb.Append(",");
                    sb.Append(n);
                }
            }
            return sb.ToString();
        }
    }
}
