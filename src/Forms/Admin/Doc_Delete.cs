/*
 * Confirms and removes one page-tree node. The load handler URL-decodes the folder name from the
 * query string, HTML-encodes it and shows it. The delete button removes the node by its treeid,
 * drops the cached page list and reports the result.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Portal.BLL;

namespace Portal.Admin
{
	public class Doc_Delete : System.Web.UI.Page
	{
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label lbl_foldername;

        protected System.Web.UI.WebControls.Button btn_del;

		protected void Page_Load(object sender, System.EventArgs e)
		{

            lbl_foldername.Text = HttpUtility.HtmlEncode(Server.UrlDecode(Request.QueryString["foldername"])) ;

		}
		protected void btn_del_Click(object sender, System.EventArgs e)
        {
            PageTreeHelper.DelPageById(int.Parse(Request.QueryString["treeid"]));
            // Removing the "portal_pages" cache entry makes later readers reload the tree, so they
            // do not show the deleted node.
            System.Web.HttpContext.Current.Cache.Remove("portal_pages");
            Helper.Result(this,"删除成功");

        }
	}
}
