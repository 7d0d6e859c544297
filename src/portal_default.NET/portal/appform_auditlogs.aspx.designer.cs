namespace Portal.Portal.audit
{
    public partial class auditlogs
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.GridView gv_logs;
    }
}
