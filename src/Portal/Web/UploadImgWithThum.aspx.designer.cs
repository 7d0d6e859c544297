namespace Portal
{
    public partial class UploadImgWithThum
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox groupid;
        protected global::System.Web.UI.WebControls.TextBox catid;
        protected global::System.Web.UI.WebControls.FileUpload f;
        protected global::System.Web.UI.WebControls.Panel pnl;
        protected global::System.Web.UI.WebControls.TextBox txt_title;
        protected global::System.Web.UI.WebControls.TextBox txt_description;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
