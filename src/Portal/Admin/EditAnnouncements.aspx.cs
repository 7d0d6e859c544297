/*
 * Adds, edits or deletes one announcement in a category. The category comes from announcecatid and
 * the item from itemid, which the base page parses; itemid 0 means a new entry. On first load, the
 * page records the referrer, sets today's date and fills the department list. For an existing item
 * it loads the fields, but only for administrators, power users, designers or the author. Update
 * and delete repeat that ownership check on postback before writing, then return to the saved
 * referrer.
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

namespace Portal.Admin
{
	public class EditAnnouncements : AdminWritePage
	{
		/// <summary>
		/// Text-box that containing the title of the announcement.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TitleField;
        protected System.Web.UI.WebControls.DropDownList releasedepart;
  

        /// <summary>
        /// Parsed on every request, including postbacks, because the click handlers also pass it to
        /// AnnounceHelper.
        /// </summary>
        public int catid = 0;
		protected System.Web.UI.WebControls.TextBox txt_createdate;

		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		/// <summary>
		/// The intro of the Announcements
		/// </summary>
		protected System.Web.UI.WebControls.TextBox Intro;

		/// <summary>
		/// The content of the Announcements
		/// </summary>
		protected Dotnet.Controls.HtmlEdit detail;


		protected System.Web.UI.WebControls.CheckBox istop;


		protected System.Web.UI.WebControls.Button updateButton;
		protected System.Web.UI.WebControls.Button cancelButton;
		protected System.Web.UI.WebControls.Button deleteButton;

		/// <summary>
		/// for page loading.
		/// </summary>
		public void Page_Load(object sender, System.EventArgs e)
		{
            if(Request.QueryString["announcecatid"]==null)
            {
                catid = 0;
            }
            else
            {
                // A non-numeric announcecatid throws here.
                catid = int.Parse(Request.QueryString["announcecatid"]);
            }

			if (!Page.IsPostBack)
			{
                Reback();

             
                txt_createdate.Text =PortalHelper.GetDate( DateTime.Now);

                // Text and value are both catname, so the stored department is the name itself,
                // which the Text assignment below selects by value.
                releasedepart.DataSource = DeptHelper.GetDept();
                releasedepart.DataTextField = "catname";
                releasedepart.DataValueField = "catname";
                releasedepart.DataBind();

				DataView announcement = new DataView();
                if (itemId != 0)
                {
                    announcement = AnnounceHelper.GetAnnounceByItemId(catid, itemId,-1);

				if (announcement.Count > 0)
				{ 
					DataRowView row = announcement[0];

                    // Privileged users skip the author check. Anyone else must match the uid
                    // stored on the row, or they are sent to the deny page and the form is not
                    // filled.
                    if (isadmin || ispoweruser || maydesign)
                    { 
                    
                    
                    }
              else if (userId != int.Parse(row["uid"].ToString()))
              {
                  Helper.Result(this, PortalConst.DenyText, PortalConst.DenyUrl);
                  return;
              }
					    updateButton.Text = "更新";
					deleteButton.Visible = true;
					// The (string) casts mean a database null in Title, intro or detail throws
					// instead of showing blank.
					txt_createdate.Text = PortalHelper.GetDate(row["createdate"].ToString());
					TitleField.Text = (string)row["Title"];
					Intro.Text = (string)row["intro"];
					detail.Text  = (string)row["detail"]; 
                   
                    // Setting Text selects the list item whose value equals the stored department.
                    // A department that is no longer in the list raises an exception.
                    releasedepart.Text = row["releasedepartment"].ToString();
					// Only "1" marks the item as top; UpdateBtn_Click stores it back as "1" or
					// "0".
					istop.Checked = (row["istop"].ToString()=="1"?true:false);
				}
                }
				else
				{
					// This branch runs only for itemId 0. A non-zero itemId that matches no row
					// leaves the buttons as declared in the markup.
					updateButton.Text = "添加";
					deleteButton.Visible = false;
				

				}
			}
		}

		/// <summary>
		/// Function for update button clicking.
		/// </summary>
		public void UpdateBtn_Click(object sender, EventArgs e)
		{
            // For an existing item, a non-privileged user must get rows back from the lookup
            // filtered by their userId. New items (itemId 0) skip this check.
            if (itemId != 0 && !(isadmin || ispoweruser || maydesign) && AnnounceHelper.GetAnnounceByItemId(catid, itemId, userId).Count == 0)
            {
                Helper.Result(this, PortalConst.DenyText, PortalConst.DenyUrl);
                return;
            }
            string istop1 = istop.Checked ? "1" : "0";
            if (itemId == 0)
            {

                AnnounceHelper.InsertAnnounce(this.moduleId, userId, txt_createdate.Text, TitleField.Text, Intro.Text
                    , detail.Text, releasedepart.Text, username, istop1, catid);

            }
            else
            {
                 AnnounceHelper.UpdateAnnounce(itemId , moduleId, userId, txt_createdate.Text, TitleField.Text, Intro.Text
                    , detail.Text, releasedepart.Text, username, istop1, catid);
            }


            Response.Redirect((string)ViewState["UrlReferrer"]);

		}
		/// <summary>
		/// Function for Delete button clicking.
		/// </summary>
		public void DeleteBtn_Click(object sender, EventArgs e)
		{
            // Same ownership rule as update. The delete then removes the item by category and item
            // id.
            if (itemId != 0 && !(isadmin || ispoweruser || maydesign) && AnnounceHelper.GetAnnounceByItemId(catid, itemId, userId).Count == 0)
            {
                Helper.Result(this, PortalConst.DenyText, PortalConst.DenyUrl);
                return;
            }
            AnnounceHelper.DeleteAnnounceByItemId(catid, itemId);
            Response.Redirect((string)ViewState["UrlReferrer"]);

		}
		/// <summary>
		/// Function for Cancel Button clicking.
		/// </summary>
		public void CancelBtn_Click(object sender, EventArgs e)
		{
			Response.Redirect((string)ViewState["UrlReferrer"]);
		}
	}
}
