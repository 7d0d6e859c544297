/*
 * Single-page content module that resolves a category id from the singlecatid query value, or else
 * from this module's first portal_singlepage row. On first load it binds the category navigation,
 * builds the breadcrumb and loads that page's contents into the contents label. Nothing is read or
 * bound on postback.
 */
using System;
using System.Web;
using System.Web.UI;
using Zalvatro.Web.Portal;
using Portal.BLL;

using Portal.Code;




namespace Zalvatro.Web.Modules
{
    public class SinglePage : ModuleControl

    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl moduleblock;
        protected System.Web.UI.HtmlControls.HtmlGenericControl moduleblocktitle;
        protected ModuleTitle Title1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Repeater rpt_single_nav;
        protected System.Web.UI.WebControls.Literal lt_bc;
        protected System.Web.UI.WebControls.Label contents;

        public string _singlecatid = "0";
        public string _tabid = "0";
        public int _mid = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            //获取tabid 
            this._tabid = TabId;
            //获取new类ID
            this._singlecatid = Request.QueryString["singlecatid"];
            // Only a whole number is kept, normalised through int. Anything else becomes null so
            // that the module fallback runs.
            int _catvalue;
            if (int.TryParse(this._singlecatid, out _catvalue))
                this._singlecatid = _catvalue.ToString();
            else
                this._singlecatid = null;
            this._mid = this.ModuleId;
            if (this.Page.IsPostBack == false)
            {
                if (string.IsNullOrEmpty(_singlecatid))
                {
                    try
                    {
                        // This takes the itemid of the first row ordered by orderid, then itemid.
                        // If the query, or ToString on its result, throws, the id becomes "0".
                        this._singlecatid = DBHelper.Instance.ExeScalar("select itemid as catid   from portal_singlepage where moduleid=" + this.ModuleId + " order by orderid asc, itemid asc  ").ToString();
                    }
                    catch
                        
                    {
                        this._singlecatid = "0";
                    }
                }


             this.rpt_single_nav.DataSource=  SinglePageHelper.GetSingleCategory(this._mid, -1);

              this.rpt_single_nav.DataBind();

              this.lt_bc.Text = NavHelper.BuildLevel2Nav(_tabid, _singlecatid, "singlepage");
              // Contents are looked up by itemid. Any exception here leaves the label unchanged,
              // and a fallback id of "0" queries itemid 0.
              try
              {
                  int _catid;
                  if (int.TryParse(_singlecatid, out _catid))
                      this.contents.Text = DBHelper.Instance.ExeScalar(" select contents from portal_singlepage where itemid=" + _catid).ToString();
              }
              catch { }
            }
        }
    }
}
