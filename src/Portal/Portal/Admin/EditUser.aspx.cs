/*
 * Admin form that creates, edits or deletes one user account, chosen by the "id" query value. With
 * no id, or an id of 0 or less, it shows only the add button and leaves the username editable.
 * With a positive id it loads that user's profile and role flags, locks the username, and shows
 * update and delete. It also renders the department names as menu-item markup. Update saves the
 * profile through UsersHelper and then writes the three role flags, unless AD mode is on, in which
 * case nothing is saved.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Book.Admin
{
    public class EditUser : System.Web.UI.Page
    {

        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.TextBox username;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.TextBox password;
        protected System.Web.UI.WebControls.TextBox confirmpassword;
        protected System.Web.UI.WebControls.TextBox email;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.TextBox txt_department;
        protected System.Web.UI.WebControls.TextBox txt_displayname;
        protected System.Web.UI.WebControls.TextBox tel;
        protected System.Web.UI.WebControls.TextBox fax;
        protected System.Web.UI.WebControls.TextBox office;
        protected System.Web.UI.WebControls.TextBox txt_title;
        protected System.Web.UI.WebControls.TextBox txt_staffcode;
        protected System.Web.UI.WebControls.TextBox image_small;
        protected System.Web.UI.WebControls.TextBox image_big;
        protected System.Web.UI.WebControls.DropDownList ddl_sex;
        protected System.Web.UI.WebControls.CheckBox cb_ismgr;
        protected System.Web.UI.WebControls.CheckBox cb_issec;
        protected System.Web.UI.WebControls.CheckBox cb_isstaff;
        protected System.Web.UI.WebControls.TextBox txt_intro;
        protected System.Web.UI.WebControls.Button update;
        protected System.Web.UI.WebControls.Button add;
        protected System.Web.UI.WebControls.Button del;
        protected Literal lb_dept; 
        /// <summary>
        /// Parsed from the query string on every request, including postbacks, so each handler acts
        /// on the same user. A non-numeric id makes int.Parse throw.
        /// </summary>
        int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                uid = int.Parse(Request.QueryString["id"]);
            }
            //部门列表
            if (!Page.IsPostBack)
            {
                // Emits one DIV per department in orderid order, with ids dept0, dept1 and so on.
                DataSet ds_dept = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc");
                int deptid=0;
                foreach (DataRow dr in ds_dept.Tables[0].Rows)
                {
                    
                    // Text is appended to, so the list is built only on first load; the Literal's
                    // view state carries it through postbacks.
                    lb_dept.Text += "     <DIV class=menuItem id=dept" + deptid + ">" + dr["catname"] + "</DIV>";
                    deptid++;
                } 
            }
            
            //修改时为只读
            if (!Page.IsPostBack)
            {
                if (uid <= 0)
                {
                    update.Visible = false;
                    del.Visible = false;
                    add.Visible = true;
                    username.ReadOnly = false;
                }
                else
                {
                    username.ReadOnly = true;
                    update.Visible = true;
                    del.Visible = true;
                    add.Visible = false;
                    DataTable dt = UsersHelper.GetUserInfoById(uid);
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        username.Text = dr["username"].ToString();
                        email.Text = dr["email"].ToString();
                        txt_department.Text = dr["department"].ToString();
                        txt_displayname.Text = dr["displayname"].ToString();
                        tel.Text = dr["tel"].ToString();
                        fax.Text = dr["fax"].ToString();
                        office.Text = dr["office"].ToString();
                        txt_title.Text = dr["title"].ToString();
                        txt_staffcode.Text = dr["staffcode"].ToString();
                        image_small.Text = dr["avtor"].ToString();
                        txt_intro.Text = dr["intro"].ToString();
                        // Only a stored "1" ticks a box; any other value leaves it unchecked.
                        cb_issec.Checked = (dr["issec"].ToString() == "1") ? true : false;
                        cb_ismgr.Checked = (dr["ismgr"].ToString() == "1") ? true : false;
                        cb_isstaff.Checked = (dr["isstaff"].ToString() == "1") ? true : false;
                        // The empty catch skips a sex value that has no matching dropdown item and
                        // keeps the default selection.
                        try
                        {
                            ddl_sex.Items.FindByValue(dr["sex"].ToString()).Selected = true;
                        }
                        catch { }
                    }
                }
            }
        }

        protected void update_Click(object sender, EventArgs e)
        {
            
            //角色 是否是员工，是否是部门，是否是分管领导
            string isstaff = "1";
            string ismgr = "0";
            string issec = "0";
            // The initial defaults are always overwritten by the checkbox states.
            isstaff = cb_isstaff.Checked ? "1" : "0";
            ismgr = cb_ismgr.Checked ? "1" : "0";
            issec = cb_issec.Checked ? "1" : "0";

            // In AD mode only a message is shown and nothing is written.
            if (Helper.IsUseAd)
            {
                Helper.Result(this, "AD模式下，请联系管理员到Windows Server上修改");
                
            }
            else
            {
                UsersHelper.UpdateUser(uid, username.Text, password.Text, email.Text, txt_department.Text, txt_displayname.Text, tel.Text, fax.Text, office.Text, txt_title.Text, txt_staffcode.Text, image_small.Text, ddl_sex.SelectedItem.Value, txt_intro.Text);
                // The role flags go in a separate statement keyed by uid, which runs after the
                // profile update has returned.
                DBHelper.Instance.ExeNonquery("update users_users set isstaff=@isstaff,ismgr=@ismgr,issec=@issec where uid=@uid",
                    new SqlParameter[] { new SqlParameter("@isstaff", isstaff), new SqlParameter("@ismgr", ismgr), new SqlParameter("@issec", issec), new SqlParameter("@uid", uid) });
                Helper.Result(this, "更新成功");
                
            }
        }

        protected void add_Click(object sender, EventArgs e)
        {
            string username_add = username.Text;
            string password_add = password.Text;
            string email_add = email.Text;
            string department_add = txt_department.Text;
            string tel_add = tel.Text;
            string office_add = office.Text;
            string fax_add = fax.Text;

           int issuccess= UsersHelper.AddUser(username_add,password_add,txt_displayname.Text,
                office_add,fax_add,tel_add,email_add,department_add,image_small.Text,
                "",txt_title.Text,txt_staffcode.Text,txt_intro.Text);
           // A positive return from AddUser means success; zero or less is reported as a username
           // that already exists.
           if (issuccess > 0)
           {
               // Refresh runs only after a successful add.
               Helper.Refresh("users_users_");
               Helper.Result(this, "添加成功");
           }
           else
           {
               Helper.Result(this, "用户名存在");
           }

        }

        protected void del_Click(object sender, EventArgs e)
        {
            // Acts on the uid parsed in Page_Load, which is 0 when the query string has no id.
            UsersHelper.DeleteUser(uid);
            Helper.Result(this, "更新成功");
        }
      
    }
}
