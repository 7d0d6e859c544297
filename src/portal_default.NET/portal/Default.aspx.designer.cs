namespace Portal.Portal
{
    public partial class Default
    {
        protected global::System.Web.UI.WebControls.Panel pnl;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell leftPanel;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell contentPanel;
        protected global::System.Web.UI.HtmlControls.HtmlTableCell rightPanel;
    }
}
