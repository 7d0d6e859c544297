/*
 * Shows the photos of one category for a module, with a category menu, a breadcrumb and an add
 * link for editors. The category comes from the photocatid query value or, lacking it, the
 * module's first category by orderid then catid. The menu, breadcrumb and link are bound on first
 * load only, while PreRender rebinds the photo list on every request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
  

namespace Zalvatro.Web.Modules
{
    public partial class PhotoModule :global::Portal.BLL.ModuleControl
    {
        public string _photocatid = "0";
        public string _tabid = "0";
         public int _mid = 0;
         protected void Page_Load(object sender, EventArgs e)
        {
            
             _tabid = TabId;
             _photocatid = Request.QueryString["photocatid"];

             _mid = ModuleId;

             //deal with add photo 
           
             Photo_Add.Visible = IsEditable; 

             if (string.IsNullOrEmpty(_photocatid ))
             {
                 // Any exception here falls back to category "0".
                 try
                 {
                     _photocatid = DBHelper.Instance.ExeScalar("select top 1 catid   from portal_photocategory where moduleid=" + _mid + " order by orderid asc, catid asc  ").ToString() ;
                 }
                 catch
                 { _photocatid = "0"; }
             }

             if (!   Page.IsPostBack  )
             {

                 rpt_photo_nav.DataSource = global::Portal.BLL.PhotoHelper.GetPhotoCategory(_mid, -1);
                 rpt_photo_nav.DataBind();

                 lt_bc.Text = global::Portal.Code.NavHelper.BuildLevel2Nav(_tabid, _photocatid, "photo");
                 Photo_Add.NavigateUrl = "~/admin/EditPhoto.aspx?mid=" + _mid + "&photocat=" + _photocatid + "&tabid=" + _tabid;

             }
          
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            // Runs after postback events; a non-numeric photocatid from the query string throws
            // here.
            DataSet ds = PhotoHelper.GetPhotoListByCatid(int.Parse(_photocatid),-1);
            lv_lists.DataSource = ds;
            lv_lists.DataBind();
        }
    }
}
