/*
 * Recycle-bin view for the item type named by the "t" query value; only "customlist" is handled.
 * It lists rows of v_pagevote with isdelete=1. Its buttons delete rows of survery_lists, or
 * restore them by setting isdelete=0, for the ids posted in hf_ids. Any other type leaves the SQL
 * empty, so nothing is bound or changed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace Portal.Admin
{
	public partial class recyclecustomlist : System.Web.UI.Page
	{
		private string type = "";
		protected void Page_Load(object sender, EventArgs e)
		{

			// Read on every request so the click handlers also know the type.
			type = Request.QueryString["t"];


			if (!Page.IsPostBack)
			{

				Bind();


			}
		}
		public void Bind()
		{

			string sql = "";
			switch (type)
			{

				case "customlist":
					sql = " select id,username,activeid,title,treeid, createdate,uid ,orderno, auditstatus,process  from v_pagevote where isdelete=1;";
					break;

			}
			if (sql != "")
			{

				DataSet dsdoc = DBHelper.Instance.ExeDataSet(sql);
				gv_list.DataSource = dsdoc;
				gv_list.DataBind();
			}
		}
		/// <summary>
		/// Keeps only the tokens that parse as integers and rejoins them. Example: " 3, x,12,"
		/// becomes "3,12", and null or empty input gives "".
		/// </summary>
		private static string FilterIds(string ids)
		{
			if (string.IsNullOrEmpty(ids))
				return "";
			List<string> list = new List<string>();
			foreach (string item in ids.Split(','))
			{
				int id;
				if (int.TryParse(item.Trim(), out id))
					list.Add(id.ToString());
			}
			return string.Join(",", list.ToArray());
		}
		protected void btn_del_Click(object sender, EventArgs e)
		{

			string sql = "";
			string ids = FilterIds(Request["hf_ids"]);
			switch (type)
			{

				case "customlist":
					sql = " delete from survery_lists where     id in (" + ids + ")  ";
					break;

			}

			// Skips the query when the type is unknown or no valid id remains.
			if (sql != "" && ids != "")
			{

				DataSet dsdoc = DBHelper.Instance.ExeDataSet(sql);
				// Rebinds so the grid drops the rows just deleted.
				Bind();
			}

		}
		protected void btn_restore_Click(object sender, EventArgs e)
		{

			string sql = "";
			string ids = FilterIds(Request["hf_ids"]);
			switch (type)
			{

				case "customlist":
					// Clearing isdelete takes the rows out of the listing query.
					sql = " update    survery_lists set isdelete=0  where     id in (" + ids + ")  ";
					break;

			}
			if (sql != "" && ids != "")
			{

				DataSet dsdoc = DBHelper.Instance.ExeDataSet(sql);
				Bind();
			}
		}
	}
}
