namespace Portal.Admin
{
    public partial class Tablayout
    {
        protected global::System.Web.UI.WebControls.DropDownList moduleType;
        protected global::System.Web.UI.WebControls.TextBox moduleTitle;
        protected global::System.Web.UI.WebControls.DropDownList modulePanename;
        protected global::System.Web.UI.WebControls.Button AddModuleBtn;
        protected global::System.Web.UI.WebControls.Panel pnl;
        protected global::System.Web.UI.WebControls.ListBox LeftPanel;
        protected global::System.Web.UI.WebControls.ImageButton LeftUpBtn;
        protected global::System.Web.UI.WebControls.ImageButton LeftRightBtn;
        protected global::System.Web.UI.WebControls.ImageButton LeftDownBtn;
        protected global::System.Web.UI.WebControls.ImageButton LeftEditBtn;
        protected global::System.Web.UI.WebControls.ImageButton LeftDeleteBtn;
        protected global::System.Web.UI.WebControls.ListBox ContentPanel;
        protected global::System.Web.UI.WebControls.ImageButton ContentUpBtn;
        protected global::System.Web.UI.WebControls.ImageButton ContentLeftBtn;
        protected global::System.Web.UI.WebControls.ImageButton ContentRightBtn;
        protected global::System.Web.UI.WebControls.ImageButton ContentDownBtn;
        protected global::System.Web.UI.WebControls.ImageButton ContentEditBtn;
        protected global::System.Web.UI.WebControls.ImageButton ContentDeleteBtn;
        protected global::System.Web.UI.WebControls.ListBox RightPanel;
        protected global::System.Web.UI.WebControls.ImageButton RightUpBtn;
        protected global::System.Web.UI.WebControls.ImageButton RightLeftBtn;
        protected global::System.Web.UI.WebControls.ImageButton RightDownBtn;
        protected global::System.Web.UI.WebControls.ImageButton RightEditBtn;
        protected global::System.Web.UI.WebControls.ImageButton RightDeleteBtn;
    }
}
