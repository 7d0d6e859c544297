namespace Portal.Portal
{
    public partial class deletepagevote
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Button btn_del;
    }
}
