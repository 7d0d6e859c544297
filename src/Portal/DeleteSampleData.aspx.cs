/*
 * Clears the portal's demo content when the button is pressed. One batch truncates each listed
 * portal table in a single call, Helper.Refresh is called next, and the uploads folder is removed
 * last.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

namespace Portal
{
    /// <summary>
    /// 清除演示数据
    /// </summary>
    public class DeleteSampleData : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Button Button1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // TRUNCATE removes the rows but keeps the table definitions, and in SQL Server it also
            // resets identity seeds. The statements are separated by newlines and sent as one
            // batch.
            string strsql = @"
truncate table dbo.Portal_Announcements
truncate table dbo.Portal_Documents
truncate table dbo.portal_forums_menubig
truncate table dbo.portal_forums_menusmall
truncate table dbo.portal_forums_post
truncate table dbo.portal_forums_reply
truncate table dbo.portal_html
truncate table dbo.portal_iframe
truncate table dbo.portal_job
truncate table dbo.Portal_Links
truncate table dbo.portal_messages
truncate table dbo.portal_modules
truncate table dbo.portal_news
truncate table dbo.portal_newscategory
truncate table dbo.portal_newspages
truncate table dbo.portal_pagedoc
truncate table dbo.portal_pageimage
truncate table dbo.portal_pages
truncate table dbo.portal_pagescontents
truncate table dbo.portal_photocategory
truncate table dbo.portal_photoes
truncate table dbo.portal_rss
truncate table dbo.portal_singlepage
truncate table dbo.portal_tabs
truncate table dbo.portal_votequestions
truncate table dbo.portal_votetitle
truncate table  dbo.users_getpwd
 
";
            DBHelper.Instance.ExeNonquery(strsql);
            Helper.Refresh();
            try
            {
                // Directory.Delete without the recursive flag removes only an empty folder. If
                // uploads still holds files it throws, and the empty catch swallows that, so the
                // click ends without an error page.
                Directory.Delete(Server.MapPath("uploads"));

            }
            catch { }
        }
    }
}
