namespace Portal.Admin
{
	public partial class recycleform
	{
		protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
		protected global::System.Web.UI.HtmlControls.HtmlForm form1;
		protected global::System.Web.UI.WebControls.Button btn_del;
		protected global::System.Web.UI.WebControls.Button btn_restore;
		protected global::System.Web.UI.WebControls.GridView gv_list;
	}
}
