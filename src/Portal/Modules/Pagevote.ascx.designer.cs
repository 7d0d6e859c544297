namespace Portal.Modules
{
    public partial class Pagevote
    {
        protected global::System.Web.UI.WebControls.Repeater rpt_list;
        protected global::System.Web.UI.WebControls.Label lbl_pagesize;
        protected global::System.Web.UI.WebControls.HiddenField hf_pagesize;
    }
}
