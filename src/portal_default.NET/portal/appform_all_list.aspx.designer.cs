namespace Portal.Portal
{
    public partial class appform_all_list
    {
        protected global::Portal.UserControls.Menu Menu1;
        protected global::System.Web.UI.WebControls.TextBox txt_username;
        protected global::System.Web.UI.WebControls.TextBox txt_orderno;
        protected global::System.Web.UI.WebControls.TextBox txt_title;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.Button btn_del;
        protected global::System.Web.UI.WebControls.Button btn_isfull;
        protected global::System.Web.UI.WebControls.Button btn_isnotfull;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
