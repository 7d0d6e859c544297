namespace Survery.admin
{
    public partial class step2
    {
        protected global::System.Web.UI.WebControls.TextBox subjectTextBox;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.RadioButtonList itemtype;
        protected global::System.Web.UI.WebControls.DropDownList coin;
        protected global::System.Web.UI.WebControls.TextBox bad;
        protected global::System.Web.UI.WebControls.TextBox mid;
        protected global::System.Web.UI.WebControls.TextBox good;
        protected global::System.Web.UI.WebControls.TextBox txt_col;
        protected global::System.Web.UI.WebControls.CheckBox cb_mustfilled;
        protected global::System.Web.UI.WebControls.CheckBox cb_issinglerow;
        protected global::System.Web.UI.WebControls.Button InsertButton;
        protected global::System.Web.UI.WebControls.Button InsertCancelButton;
        protected global::System.Web.UI.WebControls.Literal lt_preview;
        protected global::System.Web.UI.WebControls.GridView GridView1;
        protected global::System.Web.UI.WebControls.Panel pnl_next;
        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
