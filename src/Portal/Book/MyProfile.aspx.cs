/*
 * Lets the signed-in user view and edit their own profile. On first load, a user whose id is not
 * positive is sent to login.aspx. Otherwise one row for that id is read through UsersHelper and
 * its columns are copied into the form controls. On submit, the page either shows a message when
 * Helper.IsUseAd is set, or writes every field back through UsersHelper.UpdateUser and reports the
 * outcome with Helper.Result.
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

namespace Book
{
    public class MyProfile : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox username;
        protected RequiredFieldValidator RequiredFieldValidator2;
        protected TextBox password;
        protected TextBox confirmpassword;
        protected TextBox email;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected TextBox txt_department;
        protected TextBox txt_displayname;
        protected TextBox tel;
        protected TextBox fax;
        protected TextBox office;
        protected TextBox txt_title;
        protected TextBox txt_staffcode;
        protected TextBox image_small;
        protected TextBox image_big;
        protected DropDownList ddl_sex;
        protected CheckBox cb_ismgr;
        protected CheckBox cb_issec;
        protected CheckBox cb_isstaff;
        protected TextBox txt_intro;
        protected Button submit;
        protected Literal lb_dept;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // This runs before the login check, so lb_dept is filled even for a request that
                // is about to be redirected.
                VoteHelper.SetPopDept(lb_dept);

                // A non-positive id means no user is signed in. Response.Redirect with one
                // argument ends the request, so the profile lookup below does not run.
                if (UserHelper.GetUserId <= 0)
                    Response.Redirect("login.aspx");



                if (!Page.IsPostBack)
                {
                    DataTable _dt = UsersHelper.GetUserInfoById(UserHelper.GetUserId);

                    // An id with no matching row leaves every field at its markup default instead
                    // of failing.
                    if (_dt.Rows.Count > 0)
                    {

                        DataRow _dr = _dt.Rows[0];

                        username.Text = _dr["username"].ToString();
                        email.Text = _dr["email"].ToString();
                        txt_department.Text = _dr["department"].ToString();
                        txt_displayname.Text = _dr["displayname"].ToString();
                        tel.Text = _dr["tel"].ToString();
                        fax.Text = _dr["fax"].ToString();
                        office.Text = _dr["office"].ToString();
                        txt_title.Text = _dr["title"].ToString();
                        txt_staffcode.Text = _dr["staffcode"].ToString();
                        image_small.Text = _dr["avtor"].ToString();
                        txt_intro.Text = _dr["intro"].ToString();
                        // A flag counts as checked only when its text is exactly "1". Any other
                        // value, including DBNull's empty text, leaves the box unchecked.
                        cb_issec.Checked = _dr["issec"].ToString() == "1" ? true : false;
                        cb_ismgr.Checked = _dr["ismgr"].ToString() == "1" ? true : false;
                        cb_isstaff.Checked = _dr["isstaff"].ToString() == "1" ? true : false;
                        // FindByValue returns null when the stored sex value matches no item. The
                        // empty catch swallows the resulting exception and keeps the list's
                        // default selection.
                        try
                        {
                            ddl_sex.Items.FindByValue(_dr["sex"].ToString()).Selected = true;
                        }
                        catch { }


                    }

                }
            }
        }

        protected void submit_Click(object sender, EventArgs e)
        {
            // In AD mode nothing is written. The user only sees a message.
            if (Helper.IsUseAd)
            {
                Helper.Result(this, "AD模式下，请联系管理员到Windows Server上修改");
            }
            else
            {


                // The current form values are sent for the signed-in id, with the password box
                // passed as typed. The argument order must match UpdateUser's parameter list, so
                // adding or moving a field means changing both places.
                UsersHelper.UpdateUser(UserHelper.GetUserId, username.Text, password.Text, email.Text, txt_department.Text, txt_displayname.Text, tel.Text, fax.Text, office.Text, txt_title.Text, txt_staffcode.Text, image_small.Text, ddl_sex.SelectedItem.Value, txt_intro.Text);
                Helper.Result(this, "更新成功");
            }



        }

    }
}
