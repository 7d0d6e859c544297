/*
 * Renders the HTML content blocks stored for one module and tree node into a panel. InitData runs
 * one query for the non-deleted rows in orderid order. For each row it adds a title, an edit link
 * and the contents to pnl_holder, then a separator. The edit link appears only in edit mode and
 * only for callers passing canwrite.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using Portal.BLL;

namespace Portal.Modules
{
    public class PageHtml: ModuleControl
    {
        protected Panel pnl_holder;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public void InitData(int _moduleid, string treeid, bool canwrite)
        {
            int tid;
            // A treeid that is not an integer becomes "0", so only a parsed number reaches the
            // query; "abc" gives "0" and "007" gives "7".
            string safeTreeid = int.TryParse(treeid, out tid) ? tid.ToString() : "0";
            {
                SqlDataReader dr = DBHelper.Instance.ExeDataReader("select * from portal_pagescontents where moduleid=" + _moduleid + " and treeid=" + safeTreeid + " and isdeleted=0 order by orderid asc ");

                while (dr.Read())
                {
                    Label title = new Label();
                    title.CssClass = "m_title";
                    title.Text = dr["title"].ToString();

                    LiteralControl ltc_edit = new LiteralControl();
                    string url = this.Page.ResolveUrl("~/portal/pagecontents.aspx?id=" + HttpUtility.UrlEncode(dr["id"].ToString()))
                    + "&tabid=" + HttpUtility.UrlEncode(Request.QueryString["tabid"])
                     + "&treeid=" + HttpUtility.UrlEncode(Request.QueryString["treeid"])
                     ;
                    // The URL is JavaScript-encoded first because it sits inside a JS string
                    // literal. It is then attribute-encoded because that literal sits inside an
                    // HTML attribute, which the browser decodes before running the script.
                    ltc_edit.Text = "<a href='#' onclick=\"ShowIframeNoScroll('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(url)) + "',850,610,'编辑HTML文本控件'); return false;\"   > <img class=m_edit src=" + this.Page.ResolveUrl("~/images/edit.png") + "></a>";
                    ltc_edit.Visible = false;
                    if (PortalHelper.iseditmode)
                    {
                        ltc_edit.Visible = canwrite;
                    }
                    title.Visible = dr["isshowtitle"].ToString() == "1";
                    Label contents = new Label();
                    // Label renders Text without encoding, so the stored contents appear as markup
                    // rather than as literal text.
                    contents.Text = dr["contents"].ToString();
                    contents.CssClass = "m_contents";

                    pnl_holder.Controls.Add(title);
                    pnl_holder.Controls.Add(ltc_edit);
                    pnl_holder.Controls.Add(contents);
                    pnl_holder.Controls.Add(new LiteralControl("<div class=p_sep></div>"));
                }
                dr.Close();
            }
        }

    }
}
