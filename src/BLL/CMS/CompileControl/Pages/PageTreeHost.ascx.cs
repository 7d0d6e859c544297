/*
 * Renders the page tree for the tab named in the query string. When a treeid is also given, it
 * shows that node's content: the node's types value picks which default module control is loaded
 * into ph_content, and photo nodes fill the photo panel directly instead. The tab's portal_pages
 * rows are read on every request, both to build the tree on first load and to look up the selected
 * node.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Portal.Modules
{
    /// <summary>
    /// 页面树宿主：显示当前栏目的页面树，并按节点类型加载节点内容控件
    /// </summary>
    public class PageTreeHost : UserControl
    {
        protected TreeView TreeView1;
        protected PlaceHolder ph_content;
        protected Panel pnl_photo;
        protected HyperLink hl_upload;
        protected Repeater rpt_photo;

        protected void Page_Load(object sender, EventArgs e)
        {
            int tabid;
            if (!int.TryParse(Request.QueryString["tabid"], out tabid))
            {
                return;
            }
            DataTable dt = DBHelper.Instance.ExeDataSet("select * from portal_pages where tabid=" + tabid + " order by orderid asc, id asc").Tables[0];
            // The tree is built only on the first request; on postbacks the TreeView restores its
            // nodes from view state.
            if (!IsPostBack)
            {
                PageTreeHelper.CreateTreeViewRecursive(TreeView1, dt, 0, "~/portal/default.aspx");
            }

            int treeid;
            if (!int.TryParse(Request.QueryString["treeid"], out treeid))
            {
                return;
            }
            DataRow[] rows = dt.Select("id=" + treeid);
            if (rows.Length == 0)
            {
                return;
            }
            int mid = int.Parse(rows[0]["moduleid"].ToString());
            // Every content control receives the same tree write flag from the current page
            // security.
            bool canwrite = PortalHelper.GetPageSecurity().MayWriteTree;
            // A types value outside the five listed cases leaves the content area empty.
            switch (rows[0]["types"].ToString())
            {
                case "pages":
                    // Each control is added to ph_content before InitData is called, so it is
                    // already in the page's control tree when it initialises.
                    PageHtml html = (PageHtml)LoadControl("~/modules/default/PageHtml.ascx");
                    ph_content.Controls.Add(html);
                    html.InitData(mid, treeid.ToString(), canwrite);
                    break;
                case "pagedoc":
                    Pagedoc doc = (Pagedoc)LoadControl("~/modules/default/Pagedoc.ascx");
                    ph_content.Controls.Add(doc);
                    doc.InitData(mid, treeid.ToString(), canwrite);
                    break;
                case "pageform":
                    Pageform form = (Pageform)LoadControl("~/modules/default/Pageform.ascx");
                    ph_content.Controls.Add(form);
                    form.InitData(mid, treeid.ToString(), canwrite);
                    break;
                case "pagevote":
                    Pagevote vote = (Pagevote)LoadControl("~/modules/default/Pagevote.ascx");
                    ph_content.Controls.Add(vote);
                    vote.InitData(mid, treeid.ToString(), canwrite);
                    break;
                case "pagephoto":
                    pnl_photo.Visible = true;
                    hl_upload.NavigateUrl = "~/portal/pagedoc.aspx?types=image&treeid=" + treeid + "&mid=" + mid;
                    rpt_photo.DataSource = DBHelper.Instance.ExeDataSet("select id, filename from portal_pageimage where treeid=" + treeid + " and isdelete=0 order by id desc");
                    rpt_photo.DataBind();
                    break;
            }
        }
    }
}
