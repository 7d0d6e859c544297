/*
 * Admin page that adds photo-group records and lists the current user's photos. Add_Click takes a
 * new group id one above the largest existing groupid, or 1 when there is none. It then inserts a
 * row with istop 1 and ispass 0 under the photocat query value and the current user. The grid's
 * data source gets @uid from the current user on every select. GetPics returns the thumbnail paths
 * of one group, with top-flagged rows first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;

namespace Portal.Admin
{
    public class EditPhoto : AdminWritePage
    {
        protected TextBox txt_title;
        protected TextBox txt_description;
        protected TextBox txt_url;
        protected System.Web.UI.WebControls.Button Add;
        protected Button cancelButton;
        protected GridView GridView1;
        protected SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                CheckRight();
                Reback();
            }
        }

        protected void Add_Click(object sender, EventArgs e)
        {
            // MAX over an empty table returns NULL, which arrives as DBNull.Value; for example, a
            // stored maximum of 7 gives group 8.
            object temp = DBHelper.Instance.ExeScalar(" select max(groupid) from portal_photoes ");
            int groupid = 1;
            if (temp == null || temp == DBNull.Value)
            {
                groupid = 1;
            }
            else
            {
                groupid = 1 + int.Parse(temp.ToString());
            }
            string sql = @" insert into portal_photoes
                    (title,groupid,istop,catid, description,ispass,uid,url)
              values(@title,@groupid,1,@catid,@description,0,@uid,@url) ";
            SqlParameter[] parameters = new SqlParameter[]{ new SqlParameter("@title",txt_title.Text),
                                                            new SqlParameter("@groupid",groupid),
                                                            new SqlParameter("@url",txt_url.Text),
                                                            new SqlParameter("@catid",Request.QueryString["photocat"]),
                                                            new SqlParameter("@description",txt_description.Text),
                                                            new SqlParameter("@uid",UserHelper.GetUserId)
            };
            DBHelper.Instance.ExeNonquery(sql, parameters);
            Helper.ResultRefresh(this, "添加成功，请上传封面照");
        
        }
        protected void SqlDataSource1_Selecting(object sender, System.Web.UI.WebControls.SqlDataSourceSelectingEventArgs e)
        {
            e.Command.Parameters["@uid"].Value = UserHelper.GetUserId;
        }
        /// <summary>
        /// Returns null for a null or non-integer argument, so a binding caller must tolerate null.
        /// Only the parsed integer is placed into the SQL text.
        /// </summary>
        public DataSet GetPics(object i)
        {
            if (i == null) return null;
            int groupid;
            if (!int.TryParse(i.ToString(), out groupid)) return null;
            String sql = "select thumpath from portal_photoes where groupid=" + groupid + @"     order by istop desc";
            return DBHelper.Instance.ExeDataSet(sql);
        }
        protected void CancelBtn_Click(object sender, EventArgs e)
        {
            Response.Redirect(ViewState["UrlReferrer"].ToString());
        }
    }
}
