namespace Portal.Admin
{
    public partial class Recycle
    {
        protected global::System.Web.UI.WebControls.Label lbl_doc;
        protected global::System.Web.UI.WebControls.Label lbl_pic;
        protected global::System.Web.UI.WebControls.Label lbl_form;
        protected global::System.Web.UI.WebControls.Label lbl_customlist;
    }
}
