namespace Zalvatro.Web.Modules
{
    public partial class RssModule
    {
        protected global::System.Web.UI.WebControls.Literal ltcss;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl moduleblock;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl moduleblocktitle;
        protected global::Zalvatro.Web.Portal.ModuleTitle Title1;
        protected global::System.Web.UI.WebControls.DataList dl_rss;
    }
}
