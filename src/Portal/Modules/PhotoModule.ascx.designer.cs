namespace Zalvatro.Web.Modules
{
    public partial class PhotoModule
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl moduleblock;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl moduleblocktitle;
        protected global::Zalvatro.Web.Portal.ModuleTitle portaltitle;
        protected global::System.Web.UI.WebControls.Label Label1;
        protected global::System.Web.UI.WebControls.Repeater rpt_photo_nav;
        protected global::System.Web.UI.WebControls.Literal lt_bc;
        protected global::System.Web.UI.WebControls.HyperLink Photo_Add;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
