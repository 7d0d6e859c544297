/*
 * Lists a module's links in a DataList. On first load it writes the module CSS and binds
 * LinkHelper's rows. For each item, the ItemDataBound handler fills Hyperlink1 either with the
 * title as text or, when a logo is present, with an img tag and the title as tooltip. It also
 * appends the item, module and tab ids to the editLink URL.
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
    /// 链接模块
    /// </summary>
    public class Links : ModuleControl
    {
        protected Literal ltcss;
        protected HtmlGenericControl moduleblock;
        protected HtmlGenericControl moduleblocktitle;
        protected Zalvatro.Web.Portal.ModuleTitle Title1;
        protected DataList myDataList;

        /// <summary>
        /// 是否编辑
        /// </summary>
        public bool isedit = false;

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {

            // Binding only on first load relies on view state to rebuild the list on postbacks,
            // and ItemDataBound does not run again then.
            if (!Page.IsPostBack)
            {

                ltcss.Text = "<style  type=\"text/css\">" + Css + "</style>";
                if (ModuleId != 0)
                {


                    DataSet links = LinkHelper.GetLinksByModuleId(ModuleId, -1);
                    myDataList.DataSource = links;
                    myDataList.DataBind();
                }
            }


        }

        /// <summary>
        /// dataitem 绑定
        /// </summary>
        protected void myDataList_ItemDataBound(object sender, DataListItemEventArgs e)
        {

            //绑定 itemtemplate
            if (e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.Item)
            {
                HyperLink link = e.Item.FindControl("Hyperlink1") as HyperLink;

                HyperLink editlink = e.Item.FindControl("editLink") as HyperLink;

                DataRowView linkdr = e.Item.DataItem as DataRowView;
                var itemid = linkdr["itemid"].ToString();
                var title = linkdr["title"].ToString();
                var target = linkdr["target"].ToString();
                var url = linkdr["url"].ToString();
                var logo = linkdr["logo"].ToString();
                if (string.IsNullOrEmpty(logo))
                {

                    link.Text = title;
                    link.NavigateUrl = url;
                }
                else
                {

                    // HyperLink renders Text without encoding, so the img tag shows as an image.
                    link.Text = "<img src=\"" + logo + "\" class=imglogo >";
                    link.NavigateUrl = url;
                    link.ToolTip = title;
                }



                // += appends to the URL set in the template, so a template URL X becomes
                // X?itemid=5&mid=3&tabid=2.
                editlink.NavigateUrl += "?itemid=" + itemid + "&mid=" + ModuleId + "&tabid=" + TabId;
            }

        }
    }
}
