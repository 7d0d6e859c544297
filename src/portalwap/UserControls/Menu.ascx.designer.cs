namespace Portal.UserControls
{
    public partial class Menu
    {
        protected global::System.Web.UI.WebControls.Label lbl_audit;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl a_all_list;
        protected global::System.Web.UI.WebControls.Label lbl_msg;
    }
}
