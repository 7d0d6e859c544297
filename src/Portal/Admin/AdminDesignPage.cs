/*
 * Base page for admin pages that need design rights, with an announcement-category page built on
 * it. The constructor reads the module, tab and item ids from the query string. Page_Init loads
 * the page security flags and sends users who hold no design right to the access-deny page. Reback
 * stores the referring URL in view state so that a later cancel can return there. AnnounceCat
 * relies on that stored URL and on moduleId, which it passes into its data source's select
 * parameter.
 */
using System;
using System.Web;
using System.Web.UI;//running the page under  the webpage 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;



public class AdminDesignPage : System.Web.UI.Page
{
    //每一页需要的模块id
    public int moduleId = 0;
    //是否为编辑状态
    public bool isedit = false;
    //选中的当前tabid
    public int tabId = 0;
    public int itemId = 0;
    public string sql = "";

    public int createUid = 0;
    public int userId = 0;
    public string username = "";
    public bool maydesign = false;

    public bool isadmin = false;
    public bool ispoweruser = false;
    public bool isboard = false;
    public bool maywrite = false;

    public AdminDesignPage()
    {
        // The user id and name are read in the constructor, before the page lifecycle starts.
        userId = UserHelper.GetUserId;
        username = UserHelper.GetUserName;

        // Each id stays 0 when its key is absent. A present but non-numeric value makes int.Parse
        // throw, so the page cannot be constructed.
        if (HttpContext.Current.Request.QueryString["mid"] != null)
        {
            this.moduleId = int.Parse(HttpContext.Current.Request.QueryString["mid"]);
        }
        if (HttpContext.Current.Request.QueryString["tabId"] != null)
        {
            this.tabId = int.Parse(HttpContext.Current.Request.QueryString["tabId"]);
        }
        if (HttpContext.Current.Request.QueryString["itemid"] != null)
        {
            this.itemId = int.Parse(HttpContext.Current.Request.QueryString["itemid"]);
        }
    }
    public void Page_Init()
    {
        //所有还页面用到这个权限
        PageSecurity ps =PortalHelper.GetPageSecurity();
        isadmin = ps.IsAdministrator;
        ispoweruser = ps.IsPowerUsers;
        isboard = ps.IsBoard;

        // maywrite is true when any one of the six write rights is held. Access here depends only
        // on maydesign.
        maywrite = (ps.MayWriteNews || ps.MayWriteTab || ps.MayWriteTree || ps.MayWriteForum || ps.MayWriteAnnounce || ps.MayWriteDoc);
        maydesign = (ps.MayDesignNews || ps.MayDesignTab || ps.MayDesignTree || ps.MayDesignForum || ps.MayDesignAnnounce || ps.MayDesignDoc);
        if (!maydesign)
        {
            Response.Redirect("../accessdeny.aspx");
        }
    }
    /// <summary>
    /// _返回页面,给出url
    /// </summary>
    public void Reback()
    {
        // Falls back to the site root when the browser sent no referrer, so the cancel handler
        // finds a value as long as Reback ran on the first request.
        if (Request.UrlReferrer != null)
        {
            ViewState["UrlReferrer"] = Request.UrlReferrer.ToString();
        }
        else
        {
            ViewState["UrlReferrer"] = "/";
        }
    }

}
namespace Portal.Admin
{
    public class AnnounceCat : AdminDesignPage
    {
        protected TextBox catname;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox txt_orderid;
        protected Button btn_submits;
        protected Button btn_cancel;
        protected GridView GridView1;
        protected SqlDataSource SqlDataSource1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Reback runs only on the first request, because on a postback the referrer would
                // be this page itself; view state carries the stored URL across postbacks.
                Reback();
            }
            else
            {
                BLL.AnnounceHelper.RefreshAnnounceCat(moduleId);
            }
        }

        protected void btn_submits_Click(object sender, EventArgs e)
        {
            // The order text goes through int.Parse, so a non-numeric entry throws. The grid is
            // then rebound so that the new category shows up.
            BLL.AnnounceHelper.AnnounceCategoryInsert(moduleId, catname.Text, int.Parse(txt_orderid.Text));
            GridView1.DataBind();
        }

        protected void SqlDataSource1_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {
            // Limits the grid rows to the module taken from the query string.
            e.Command.Parameters["@moduleid"].Value = moduleId;
        }

        protected void cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(this.ViewState["UrlReferrer"].ToString());
        }

        protected void SqlDataSource1_Updating(object sender, SqlDataSourceCommandEventArgs e)
        {
            // Stamps each update with the login name of the current user.
            e.Command.Parameters["@opusername"].Value = UserHelper.GetLoginName;
        }
    }
}
