namespace Portal.Portal
{
    public partial class Deletemessage
    {
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
