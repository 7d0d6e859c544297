/*
 * Raises the click count of one content item, with the table chosen by "t". With no "t", the id is
 * a forum post. The values "news", "doc", "announce" and "photo" pick their tables by itemid. Any
 * other "t" value updates nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Data.Common; 
using Portal.UserControls;
namespace Portal.Portal
{
	public partial class click : System.Web.UI.Page
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			// int.Parse throws on a missing or non-numeric id before any update. For documents the
			// "docid_" prefix is removed first, so "docid_42" updates itemid 42.
			if (Request.QueryString["t"] == null)
			{
				//更新贴子
				DBHelper.Instance.ExeNonquery(" update portal_forums_post set click=click+1 where id=" + int.Parse(Request.QueryString["id"]));
			}
			else if (Request.QueryString["t"] == "news")
			{
				//更新新闻
				DBHelper.Instance.ExeNonquery(" update portal_news set click=click+1 where itemid=" + int.Parse(Request.QueryString["id"]));
			}
			else if (Request.QueryString["t"] == "doc")
			{
				//更新文档
				DBHelper.Instance.ExeNonquery(@" update Portal_Documents   set click=click+1 where itemid=" + int.Parse(Request.QueryString["id"].Replace("docid_","")));

			
			}
			else if (Request.QueryString["t"] == "announce")
			{
				//更新公告
				DBHelper.Instance.ExeNonquery(" update Portal_Announcements  set click=click+1 where itemid=" + int.Parse(Request.QueryString["id"]));
			}
			else if (Request.QueryString["t"] == "photo")
			{
				//更新图片
				DBHelper.Instance.ExeNonquery(" update portal_photoes   set click=click+1 where itemid=" + int.Parse(Request.QueryString["id"]));
			}
			
		}
	}
}
