/*
 * Shows the users in one department or holding one role, chosen from a list box. When the
 * query-string t is "dept", the box lists department names and users are matched on department;
 * otherwise it lists role names and users are matched through users_usersinroles. The query-string
 * name value preselects an entry on first load. The grid's SqlDataSource command is rebuilt from
 * the current selection, and its Selected event writes the row count to lt_number.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Vote.Admin
{
    public class Users_Query : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected ListBox lb_lists;
        protected Literal lt_number;
        protected GridView GridView1;
        protected SqlDataSource SqlDataSource1;

        string sql = "";
        string t = "";
        string key = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            t = Request.QueryString["t"];
            // name is URL-decoded so that names with encoded characters can match a list value.
            key = Server.UrlDecode(Request.QueryString["name"]);
            if (!Page.IsPostBack)
            {
                InitListBox();

                try
                {
                    int i = 0;
                    // Finds the index of the first item whose value equals key. With no match, the
                    // default selection is kept.
                    foreach (ListItem li in lb_lists.Items)
                    {
                        if (li.Value == key)
                        {
                            lb_lists.SelectedIndex = i;
                            break;
                        }
                        i++;
                    }
                }catch { }
            }

            // The command is set on every request from whatever is selected, so the grid follows
            // the preselected entry on first load and the posted selection afterwards.
            if (Request.QueryString["t"] == "dept")
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users] where department='" + lb_lists.SelectedValue.Replace("'", "''") + "' ";
            }
            else 
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users]  where uid in ( select uid from users_usersinroles where rolename='" + lb_lists.SelectedValue.Replace("'", "''") + "' ) ";
            }

        }
        public void InitListBox()
        {


            if (Request.QueryString["t"] == "dept")
            {
                 // The department list uses the same sort as the other department pages: orderid
                 // first, then name.
                 sql = " select catname as name from users_dept order by orderid asc, name asc  ";
            }
            else
            {
                 sql = " select rolename  as name from users_roles order by  rolename asc  ";
            }

            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            lb_lists.DataSource = ds;
            lb_lists.DataTextField = "name";
            lb_lists.DataValueField = "name";
            lb_lists.DataBind();

      
        }
        /// <summary>
        /// The command is set again from the new selection. Page_Load has already done the same on
        /// this postback.
        /// </summary>
        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {
            GridView1.DataSource = null;
            if (Request.QueryString["t"] == "dept")
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users] where department='" + lb_lists.SelectedValue.Replace("'", "''") + "' ";
            }
            else
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users]  where uid in ( select uid from users_usersinroles where rolename='" + lb_lists.SelectedValue.Replace("'", "''") + "' ) ";
            }
        }
        protected void SqlDataSource1_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
            // Shows the number of rows the data source reports for its last select.
            lt_number.Text = e.AffectedRows.ToString();
        }
    }
}
