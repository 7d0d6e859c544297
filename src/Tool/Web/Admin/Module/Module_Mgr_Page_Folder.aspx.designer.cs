namespace Portal.Admin
{
    public partial class Module_Mgr_Page_Folder
    {
        protected global::System.Web.UI.WebControls.Panel pnl_action;
        protected global::System.Web.UI.WebControls.Label lbl_currentpath;
        protected global::System.Web.UI.WebControls.DataList dl_topcategory;
    }
}
