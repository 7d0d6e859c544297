/*
 * Shows one album. On the first load it binds the category navigation and the breadcrumb. On every
 * request it binds the album's photos, takes the title and description from the album row, and
 * points the previous and next buttons at neighbouring albums. All ids come from the query string
 * and are reused in the links it builds.
 */
using System;
using System.Data;
using System.Web.UI.WebControls;
using Portal.BLL;
using Portal.Code;

namespace Zalvatro.Web.Portal
{
    /// <summary>
    /// 相册详情：相册的已审核图片，上一个/下一个相册
    /// </summary>
    public class Photo_Detail : Basepage
    {
        public int _itemid = 0;
        public int _mid = 0;
        public int _tabid = 0;
        public string _photocatid = "0";

        protected Repeater rpt_photo_nav;
        protected Literal lt_bc;
        protected Label lbl_title;
        protected Literal lt_description;
        protected Repeater rpt_photos;
        protected HyperLink hl_prev;
        protected HyperLink hl_next;

        protected void Page_Load(object sender, EventArgs e)
        {
            // int.Parse throws when itemid, mid or tabid is missing or not a number.
            _itemid = int.Parse(Request.QueryString["itemid"]);
            _mid = int.Parse(Request.QueryString["mid"]);
            _tabid = int.Parse(Request.QueryString["tabid"]);
            _photocatid = Request.QueryString["photocatid"];

            if (!Page.IsPostBack)
            {
                rpt_photo_nav.DataSource = PhotoHelper.GetPhotoCategory(_mid, -1);
                rpt_photo_nav.DataBind();

                lt_bc.Text = NavHelper.BuildLevel3Nav(_tabid.ToString(), _photocatid, _itemid, "photo");
            }

            //相册的已审核图片，封面在前
            DataSet ds = PhotoHelper.GetGroupPhoto(_itemid);
            // Only rows whose itemid equals the album id set the title and description; if several
            // match, the last one wins.
            foreach (DataRow dr in ds.Tables[0].Select("itemid=" + _itemid))
            {
                Page.Title = lbl_title.Text = dr["title"].ToString();
                lt_description.Text = dr["description"].ToString();
            }
            rpt_photos.DataSource = ds;
            rpt_photos.DataBind();

            //第一个表为下一个相册，第二个表为上一个相册
            DataSet ds_photo = PhotoHelper.GetPreNextPhoto(_itemid, _photocatid);
            SetLink(hl_next, ds_photo.Tables[0]);
            SetLink(hl_prev, ds_photo.Tables[1]);
        }

        private void SetLink(HyperLink hl, DataTable dt)
        {
            // Both buttons get the same classes. A neighbour's link keeps the current tab and
            // module but takes the neighbour's own category id.
            hl.CssClass = "btn   btn-default";
            if (dt.Rows.Count > 0)
            {
                hl.NavigateUrl = "Photo_Detail.aspx?itemid=" + dt.Rows[0]["itemid"]
                    + "&photocatid=" + dt.Rows[0]["catid"] + "&tabid=" + _tabid + "&mid=" + _mid;
            }
            else
            {
                hl.NavigateUrl = "#";
                hl.Enabled = false;
            }
        }
    }
}
