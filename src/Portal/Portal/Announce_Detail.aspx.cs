/*
 * Announcement detail page driven by four query values. It shows the announcement's date, source
 * department and title, and binds the fetched row set to rpt_detail. Category navigation and the
 * breadcrumb are built only on first load. A two-statement batch then finds the neighbouring item
 * ids in the same category, and these drive the next and previous buttons.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Portal.BLL;
using Portal.Code;

namespace Portal.Portal
{
    public class Announce_Detail : Basepage
    {
        protected Label lbl_pagetitle;
        protected Repeater rpt_announce_nav;
        protected Literal lt_bc;
        protected Label lbl_title;
        protected Literal lt_adddate;
        protected HyperLink hl_source;
        protected HyperLink hl_prev;
        protected HyperLink hl_next;
        protected Repeater rpt_detail;

        public int _itemid = 0;

        public int _mid = 0;
        public int _tabid = 0;
        public int _announcecatid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws on a missing or non-numeric value, so all four query values are
            // required.
            this._itemid = int.Parse(Request.QueryString["itemid"]);
            this._mid = int.Parse(Request.QueryString["mid"]);           
            this._tabid = int.Parse(Request.QueryString["tabid"]);
            this._announcecatid = int.Parse(Request.QueryString["announcecatid"]);

            if (!this.Page.IsPostBack)
            {

                this.rpt_announce_nav.DataSource = AnnounceHelper.GetAnnounceCategory(_mid, -1);
                this.rpt_announce_nav.DataBind();
                this.lt_bc.Text = NavHelper.BuildLevel3Nav(_tabid.ToString(), this._announcecatid.ToString(), this._itemid, "announce");
            }
         
                string strSql = " select * from portal_announcements where itemid=" + this._itemid;
                DataSet ds = DBHelper.Instance.ExeDataSet(strSql);
                // An itemid with no row makes Rows[0] throw, so the id must exist.
                DataRow dr = ds.Tables[0].Rows[0];

                this.lt_adddate.Text = PortalHelper.GetDate(dr["createdate"]);
                this.hl_source.Text = dr["releasedepartment"].ToString();
                // The same title text goes to both the browser title and the heading label.
                this.Title = this.lbl_title.Text = dr["title"].ToString();

                this.rpt_detail.DataSource = ds;
                this.rpt_detail.DataBind();
           


            int _nextid = 0;
            int _previd = 0;

            // The two statements return two tables. The first holds the largest itemid below the
            // current one and the second the smallest above it, both within the same category. For
            // example, with ids 3, 5 and 9 and current 5, next gets 3 and prev gets 9.
            string _idlist = @"
        select Max(itemid) as next from Portal_Announcements where catid=" + this._announcecatid + @" and itemid<" + _itemid + @" 
        select MIN(itemid) as prev  from Portal_Announcements where catid=" + _announcecatid + " and itemid>" + _itemid + @"";

            DataSet _dsid = DBHelper.Instance.ExeDataSet(_idlist);



            // MAX or MIN over no rows yields NULL, which reads back as an empty string. That case
            // maps to 0, meaning there is no neighbour.
            if (_dsid.Tables[0].Rows[0][0].ToString() == "")
            {
                _nextid = 0;
            }
            else
            {
                _nextid = int.Parse(_dsid.Tables[0].Rows[0][0].ToString());
            }


            if (_dsid.Tables[1].Rows[0][0].ToString() == "")
            {
                _previd = 0;
            }
            else
            {
                _previd = int.Parse(_dsid.Tables[1].Rows[0][0].ToString());
            }

            // With no neighbour, the button keeps its style but is disabled and points at "#".
            if (_nextid > 0)
            {
                this.hl_next.CssClass = "btn   btn-default";
                this.hl_next.NavigateUrl = "announce_detail.aspx?itemid=" + _nextid + "&announcecatid=" + _announcecatid + "&mid=" + _mid + "&tabid=" + _tabid + "";

            }
            else
            {
                this.hl_next.NavigateUrl = "#";
                this.hl_next.CssClass = "btn   btn-default";
                this.hl_next.Enabled = false;
            }

            if (_previd > 0)
            {
                this.hl_prev.CssClass = "btn   btn-default";
                this.hl_prev.NavigateUrl = "announce_detail.aspx?itemid=" + _previd + "&announcecatid=" + _announcecatid + "&mid=" + _mid + "&tabid=" + _tabid + "";
            }
            else
            {
                this.hl_prev.NavigateUrl = "#";
                this.hl_prev.CssClass = "btn   btn-default";
                this.hl_prev.Enabled = false;
            }


        }
    }
}
