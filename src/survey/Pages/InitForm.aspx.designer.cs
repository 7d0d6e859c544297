namespace Portal.Survery
{
    public partial class InitForm
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_clientsfun;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
