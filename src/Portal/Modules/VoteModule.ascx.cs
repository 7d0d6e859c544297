/*
 * Vote module that wraps the module's Css in an inline style block. It also looks up the vote item
 * id for this module through VoteHelper and exposes it as the public field _itemid.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Zalvatro.Web.Portal;
using Portal.BLL;

namespace Zalvatro.Web.Modules
{
    public class VoteModule : ModuleControl

    {
        protected Literal ltcss;
        protected HtmlGenericControl moduleblock;
        protected HtmlGenericControl moduleblocktitle;
        protected ModuleTitle Title1;

        public int _itemid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            this.ltcss.Text = "<style  type='text/css'>"+this.Css+"</style>";
            this._itemid=VoteHelper.GetItemIdByModuleId(this.ModuleId,-1);
        }
    }
}
