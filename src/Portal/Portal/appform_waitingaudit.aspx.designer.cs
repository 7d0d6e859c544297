namespace Portal.Portal.audit
{
    public partial class waitaudit
    {
        protected global::Portal.UserControls.Menu Menu1;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.Label lbl_total;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
