namespace Portal.Admin
{
    public partial class Pagetreeedit
    {
        protected global::System.Web.UI.WebControls.HiddenField hf_types;
        protected global::System.Web.UI.WebControls.HyperLink hl_back;
        protected global::System.Web.UI.WebControls.TextBox txt_pagename;
        protected global::System.Web.UI.WebControls.TextBox txt_pageurl;
        protected global::System.Web.UI.WebControls.DropDownList ddl_parentname;
        protected global::System.Web.UI.WebControls.DropDownList ddl_pagetype;
        protected global::System.Web.UI.WebControls.TextBox txt_note;
        protected global::System.Web.UI.WebControls.TextBox txt_orderid;
        protected global::System.Web.UI.WebControls.CheckBox cb_needaudit;
        protected global::System.Web.UI.WebControls.CheckBox cb_ispublic;
        protected global::System.Web.UI.WebControls.Button @add;
        protected global::System.Web.UI.WebControls.Button del;
        protected global::System.Web.UI.WebControls.Button Button1;
    }
}
