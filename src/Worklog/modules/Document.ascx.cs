/*
 * Shows one document category of a portal module, following the same flow as the announcements
 * module. On first load without doccatid, it finds the module's first category by orderid, then
 * id, and redirects with it. It then binds the category navigation, breadcrumb and editor-only add
 * link, and PreRender binds the document list for the category in the field.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Portal.BLL;
using Portal.Code;
namespace Zalvatro.Web.Modules
{
    /// <summary>
    /// 文档中心
    /// </summary>
    public class Document : ModuleControl
    {
        protected HtmlGenericControl moduleblock;
        protected HtmlGenericControl moduleblocktitle;
        protected Zalvatro.Web.Portal.ModuleTitle portaltitle;
        protected Label Label1;
        protected Repeater rpt_doc_nav;
        protected Literal lt_bc;
        protected HyperLink Doc_Add;
        protected ListView lv_lists;
        protected DataPager DataPager1;

        /// <summary>
        /// 文档分类ID
        /// </summary>
        public string _doccatid = "0";
        /// <summary>
        /// 标签页ID
        /// </summary>
        public string _tabid = "0";
        /// <summary>
        /// 模块ID
        /// </summary>
        public int _mid = 0;


        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Page_Load(object sender, EventArgs e)
        {

            _tabid = TabId;
            // Read on every request so that PreRender has the id on postbacks as well.
            _doccatid = Request.QueryString["doccatid"];
            _mid = ModuleId;
            Doc_Add.Visible = IsEditable;
            if (!Page.IsPostBack)
            {

                //首次加载，确定文档分类并绑定文档分类导航
                if (string.IsNullOrEmpty(_doccatid))
                {
                    try
                    {
                        // The lookup is limited to this module's id, and any exception from it or
                        // from ToString leaves "0".
                        _doccatid = DBHelper.Instance.ExeScalar("select top 1 id   from portal_documentscat where moduleid=" + _mid + " order by orderid asc, id asc  ").ToString();
                    }
                    catch
                    {

                        _doccatid = "0";
                    }
                    if (_doccatid != "0")
                    {
                        // The redirect carries the category in the URL and ends this response;
                        // with "0" the page continues without a category.
                        Response.Redirect("default.aspx?tabid=" + TabId + "&doccatid=" + _doccatid, true);
                    }
                }

                rpt_doc_nav.DataSource = DocHelper.GetDocCategory(_mid, -1);
                rpt_doc_nav.DataBind();

                // The breadcrumb uses the "doc" kind, and the add link below passes the category
                // to the edit page under the name doccat.
                lt_bc.Text = NavHelper.BuildLevel2Nav(_tabid, _doccatid, "doc");
                //加载新增文档
                Doc_Add.NavigateUrl = "~/admin/EditDocs.aspx?mid=" + _mid + "&doccat=" + _doccatid + "&tabid=" + _tabid;




            }
        }



        /// <summary>
        /// PreRender
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            // int.Parse requires _doccatid to be numeric here, either from the query string or
            // from the lookup or "0" above.
            DataSet docss = DocHelper.GetDocListByCatid(int.Parse(_doccatid), -1);

            lv_lists.DataSource = docss;
            lv_lists.DataBind();
        }

      
    }
}
