namespace Portal.Portal
{
    public partial class AppformDetail
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Label lbl_title;
        protected global::System.Web.UI.WebControls.Label lbl_expiredate;
        protected global::System.Web.UI.WebControls.Panel pnl_intro;
        protected global::System.Web.UI.WebControls.Label lbl_intro;
        protected global::System.Web.UI.WebControls.Label lbl_orderno;
        protected global::System.Web.UI.WebControls.Label lbl_id;
        protected global::System.Web.UI.WebControls.Label lbl_dt;
        protected global::System.Web.UI.WebControls.TextBox truename;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox dept;
        protected global::System.Web.UI.WebControls.TextBox mobile;
        protected global::System.Web.UI.WebControls.TextBox email;
        protected global::System.Web.UI.WebControls.Panel content;
        protected global::System.Web.UI.WebControls.Literal lt_clientfun;
    }
}
