/*
 * Admin page for adding, editing, hiding or deleting a job posting. On a postback for an existing
 * item, a user without design, admin or power-user rights is redirected away unless a lookup
 * filtered by their userId finds the job. First load binds the department list and, when itemId is
 * nonzero, fills the form after an ownership check. Delete and show/hide appear only for an
 * existing record. Each change refreshes the job cache. Update and delete then redirect to the
 * UrlReferrer address held in ViewState, while toggle stays on the page and shows a message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Dotnet.Controls;
using Portal.BLL;

namespace Portal.Admin
{
	/// <summary>
	///		EditJob 的摘要说明。
	/// </summary>
	public class EditJob : AdminWritePage
	{
        protected System.Web.UI.WebControls.TextBox jobtitle;
        protected System.Web.UI.WebControls.TextBox workplace;
        protected System.Web.UI.WebControls.DropDownList txt_dept;
        protected System.Web.UI.WebControls.TextBox txt_contactname;
        protected System.Web.UI.WebControls.TextBox txt_tel;
        protected System.Web.UI.WebControls.TextBox txt_email;
        protected System.Web.UI.WebControls.TextBox showlong;
        protected HtmlEdit intro;
        protected Button updateButton;
        protected Button cancelButton;
        protected Button deleteButton;
        protected Button toggleButton;

		public void Page_Load(object sender, EventArgs e)
		{
			if (this.Page.IsPostBack && itemId != 0 && !(maydesign || isadmin || ispoweruser) && JobHelper.GetJobByItemId(moduleId, itemId, userId).Tables[0].Rows.Count == 0)
			{
				Response.Redirect(PortalConst.DenyUrl);
			}
			if (!this.Page.IsPostBack)
			{
				// Runs on first load only, together with Reback, before any data is bound.
				CheckRight();
				Reback();

                txt_dept.DataSource = DeptHelper.GetDept();
                txt_dept.DataTextField = "catname";
                // Department text and value are both catname, so the job stores the department by
                // name.
                txt_dept.DataValueField = "catname";
                txt_dept.DataBind();

				if(itemId != 0)
				{
					DataSet ds = JobHelper.GetJobByItemId(moduleId,itemId,-1);
					
					if(ds.Tables[0].Rows.Count>0)
					{
						updateButton.Text = "更新";
						deleteButton.Visible = true;
                        toggleButton.Visible = true;
						DataRow dr = ds.Tables[0].Rows[0];
						// 判断权限
						if ( maydesign || isadmin ||ispoweruser)
						{
						}
						else
						{
							if (userId != int.Parse(dr["uid"].ToString()))
							{
								Helper.Result(this, PortalConst.DenyText, PortalConst.DenyUrl);
							}
						}


                        
						
                        // The direct string casts throw an InvalidCastException when the column is
                        // DBNull; the fields read with ToString() do not.
                        jobtitle.Text = (string)dr["jobtitle"];
                        workplace.Text = (string)dr["workplace"];
						intro.Text = dr["intro"].ToString();

                        this.txt_dept.Text = dr["dept"].ToString();
                        this.txt_contactname.Text = dr["contactname"].ToString();
                        this.txt_email.Text = dr["email"].ToString();
                        this.txt_tel.Text = dr["tel"].ToString();
                        // DateTime.Parse throws when the stored showlong value is not a date.
                        // Otherwise only the date part is shown.
                        showlong.Text = DateTime.Parse(dr["showlong"].ToString()).ToShortDateString();


					}
				}
                else
                {
					updateButton.Text = "添加";
					deleteButton.Visible = false;
                    toggleButton.Visible = false;
                }
			}
		}

		public void UpdateBtn_Click(Object sender, EventArgs e)
		{
			if (this.itemId == 0)
			{
                // A new job is inserted with "0" and the jobcat query value, which is null when
                // that value is absent.
                JobHelper.InsertJob(moduleId, userId, username, DateTime.Now.ToString(), jobtitle.Text, workplace.Text, txt_dept.Text, showlong.Text, intro.Text, "0", txt_contactname.Text, txt_email.Text, txt_tel.Text, Request.QueryString["jobcat"]);


			}
			else
			{
                JobHelper.UpdateJob(itemId, moduleId, userId, username, DateTime.Now.ToString(), jobtitle.Text, workplace.Text, txt_dept.Text, showlong.Text, intro.Text, this.txt_contactname.Text, this.txt_email.Text, this.txt_tel.Text);
						
			}
            Helper.Refresh("portal_job_"); 
            Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}

        public void DeleteBtn_Click(Object sender, EventArgs e)
        {
            JobHelper.DeleteJobByItemId( itemId);
            Helper.Refresh("Portal_job_"); 
            Response.Redirect((string)this.ViewState["UrlReferrer"]);
        }

        public void toggle_Click(Object sender, EventArgs e)
        {
           
            // Switches the job's shown/hidden state without leaving the page. The message explains
            // that edit mode always shows the record.
            JobHelper.ToggleJobByItemId(itemId);
            Helper.Refresh("Portal_job_");

            Helper.Result(this, "操作成功，在编辑模式下始终会显示该记录，当你切换查看模式才会显示或者隐藏");
        }

		public void CancelBtn_Click(Object sender, EventArgs e)
		{
			Response.Redirect((string)this.ViewState["UrlReferrer"]);
		}
	}
}
