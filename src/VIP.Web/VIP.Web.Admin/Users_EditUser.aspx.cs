/*
 * Edits, creates or deletes a single user. An id in the query string chooses edit mode; without
 * one the page is in add mode. On first load, edit mode fills the form from
 * UsersHelper.GetUserInfoById and shows the update and delete buttons, while add mode shows only
 * the add button and leaves the user name editable. Update writes the three role flags directly
 * with a parameterised statement and then passes every field to UsersHelper.UpdateUser. Add
 * reports a clash when UsersHelper.AddUser returns no positive id.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Portal.BLL;

namespace Vote.Admin
{
    public class Users_EditUser : System.Web.UI.Page
    {
        protected TextBox username;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox password;
        protected TextBox image_small;
        protected TextBox image_big;
        protected TextBox email;
        protected TextBox txt_department;
        protected TextBox txt_displayname;
        protected TextBox tel;
        protected TextBox office;
        protected TextBox txt_title;
        protected TextBox fax;
        protected TextBox txt_staffcode;
        protected DropDownList ddl_sex;
        protected CheckBox cb_ismgr;
        protected CheckBox cb_issec;
        protected CheckBox cb_isstaff;
        protected TextBox txt_intro;
        protected Button update;
        protected Button add;
        protected Button del;
        protected Literal lb_dept;

        /// <summary>
        /// Read again from the query string on every request, including postbacks, so the handlers
        /// act on the same user the form was loaded for.
        /// </summary>
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["id"] != null)
            {
                // int.Parse throws if id is present but not an integer.
                uid = int.Parse(Request.QueryString["id"]);
            }
            VoteHelper.SetPopDept(lb_dept);
            if (!Page.IsPostBack)
            {
                // Zero or a negative id means a new user. The user name is editable only in this
                // mode.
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
                        DataRow row = dt.Rows[0];
                        username.Text = row["username"].ToString();
                        email.Text = row["email"].ToString();
                        txt_department.Text = row["department"].ToString();
                        txt_displayname.Text = row["displayname"].ToString();
                        tel.Text = row["tel"].ToString();
                        fax.Text = row["fax"].ToString();

                        office.Text = row["office"].ToString();
                        txt_title.Text = row["title"].ToString();
                        txt_staffcode.Text = row["staffcode"].ToString();
                        image_small.Text = row["avtor"].ToString();
                        txt_intro.Text = row["intro"].ToString();
                        // The flags are stored as "1" for set; any other stored value leaves the
                        // box unchecked.
                        cb_issec.Checked = row["issec"].ToString() == "1" ? true : false;
                        cb_ismgr.Checked = row["ismgr"].ToString() == "1" ? true : false;
                        cb_isstaff.Checked = row["isstaff"].ToString() == "1" ? true : false;
                        // FindByValue returns null when the stored sex has no matching item. The
                        // resulting exception is swallowed, which leaves the list's default
                        // selection.
                        try
                        {
                            ddl_sex.Items.FindByValue(row["sex"].ToString()).Selected = true;
                        }
                        catch { }

                        // Shows the stored avatar through the page's ResetImg script. The
                        // small-image path is passed for both arguments, and
                        // JavaScriptStringEncode keeps quotes in the path from breaking the
                        // script.
                        Page.RegisterStartupScript("initimg", "<script>ResetImg('" + HttpUtility.JavaScriptStringEncode(image_small.Text) + "','" + HttpUtility.JavaScriptStringEncode(image_small.Text) + "');</script>");
                    }

                }


            }
        }
        protected void update_Click(object sender, EventArgs e)
        {
            // Flags are written as "1" or "0" before the profile fields are saved by UpdateUser.
            DBHelper.Instance.ExeNonquery("update users_users set isstaff=@isstaff,ismgr=@ismgr,issec=@issec where uid=@uid",
                new SqlParameter[] { new SqlParameter("@isstaff", cb_isstaff.Checked ? "1" : "0"), new SqlParameter("@ismgr", cb_ismgr.Checked ? "1" : "0"), new SqlParameter("@issec", cb_issec.Checked ? "1" : "0"), new SqlParameter("@uid", uid) });
            // Both branches save the same way. In AD mode the message warns that the user's data
            // is fetched again from the directory server at their next login.
            if (Helper.IsUseAd)
            {
                UsersHelper.UpdateUser(uid, username.Text, password.Text, email.Text, txt_department.Text, txt_displayname.Text, tel.Text, fax.Text, office.Text, txt_title.Text, txt_staffcode.Text, image_small.Text, ddl_sex.SelectedItem.Value, txt_intro.Text);
                Helper.Result(this, "更新成功，但是在AD模式下，系统会再用户下次登陆时，重新从服务器上获取用户资料");
            }
            else
            {
                UsersHelper.UpdateUser(uid, username.Text, password.Text, email.Text, txt_department.Text, txt_displayname.Text, tel.Text, fax.Text, office.Text, txt_title.Text, txt_staffcode.Text, image_small.Text, ddl_sex.SelectedItem.Value, txt_intro.Text);
                Helper.Result(this, "更新成功");
            }
        }
        protected void add_Click(object sender, EventArgs e)
        {

            // Note the argument order of AddUser differs from UpdateUser.
            int newUid = UsersHelper.AddUser(username.Text, password.Text, txt_displayname.Text, office.Text, fax.Text, tel.Text, email.Text, txt_department.Text, image_small.Text, ddl_sex.SelectedItem.Value, txt_title.Text, txt_staffcode.Text, txt_intro.Text);


            // A result of zero or less is reported as an existing user name.
            if (newUid > 0)
            {
                Helper.ResultRefresh(this, "添加成功");
            }
            else
            {
                Helper.Result(this, "用户名存在");
            }
        }
        protected void del_Click(object sender, EventArgs e)
        {
            // Deletes the user given by the query-string id, then returns to the user list.
            UsersHelper.DeleteUser(uid);
            Response.Redirect("Users_Lists.aspx");
        }
    }
}
