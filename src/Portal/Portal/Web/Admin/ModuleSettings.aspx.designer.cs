namespace Portal.Admin
{
    public partial class ModuleSettings
    {
        protected global::System.Web.UI.WebControls.TextBox modulename;
        protected global::System.Web.UI.WebControls.CheckBoxList editroles;
        protected global::System.Web.UI.WebControls.TextBox modeftype;
        protected global::System.Web.UI.WebControls.TextBox modefurl;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button Button2;
    }
}
