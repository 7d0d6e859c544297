namespace Portal.Admin
{
    public partial class SingPage
    {
        protected global::Dotnet.Controls.HtmlEdit detail;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
