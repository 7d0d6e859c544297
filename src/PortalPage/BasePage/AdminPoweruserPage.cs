/*
 * Base page for admin pages. The constructor reads the current user and the mid, tabId and itemid
 * query values. Page_Init loads the page security flags and redirects anyone who is not an
 * administrator, a power user or a designer of some area. Derived pages call Reback on first load
 * to remember where to return, and their handlers read the public fields.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Portal.BLL;

public class AdminPoweruserPage : System.Web.UI.Page
{
    public int moduleId = 0;
    public bool isedit = false;
    public int tabId = 0;
    public int itemId = 0;
    public string sql = "";
    public int createUid = 0;
    public int userId = 0;
    public string username = "";
    

    public bool maywrite = false;
    public bool maydesign = false;
    public bool isadmin = false;
    public bool ispoweruser = false;

    public bool isboard = false;

    /// <summary>
    /// Runs when the page object is created, before Page_Init. A mid, tabId or itemid that is
    /// present but not an integer throws here; an absent one leaves the field at 0.
    /// </summary>
    public AdminPoweruserPage()
    {
        userId = UserHelper.GetUserId;
        username = UserHelper.GetUserName;
     
        if (HttpContext.Current.Request.QueryString["mid"] != null)
        {
            moduleId = int.Parse(HttpContext.Current.Request.QueryString["mid"]);
        }
        if (HttpContext.Current.Request.QueryString["tabId"] != null)
        {
            tabId = int.Parse(HttpContext.Current.Request.QueryString["tabId"]);
        }
        if (HttpContext.Current.Request.QueryString["itemid"] != null)
        {
            itemId = int.Parse(HttpContext.Current.Request.QueryString["itemid"]);
        }
    }

    public void Page_Init()
    {
        PageSecurity ps = PortalHelper.GetPageSecurity();
        isadmin = ps.IsAdministrator;
        ispoweruser = ps.IsPowerUsers;
        isboard = ps.IsBoard;

        // maywrite combines the write flags of every area and maydesign the design flags. Only
        // maydesign, isadmin and ispoweruser decide access below.
        maywrite = ps.MayWriteTab || ps.MayWriteTree || ps.MayWriteForum || ps.MayWriteAnnounce || ps.MayWriteDoc || ps.MayWriteNews;
        maydesign = ps.MayDesignTab || ps.MayDesignTree || ps.MayDesignForum || ps.MayDesignNews || ps.MayDesignDoc || ps.MayDesignAnnounce;

        if (ispoweruser || isadmin || maydesign)
        {

        }
        else
        {
            // The path is relative to the current page's folder, and Response.Redirect ends the
            // request here.
            Response.Redirect("../accessdeny.aspx");
        }


    }

    public void CheckRight()
    {


    }
    /// <summary>
    /// Stores the referrer in view state so it survives postbacks. Without a referrer it stores
    /// "/", so handlers that redirect to it never get null.
    /// </summary>
    public void Reback()
    {
        if (Request.UrlReferrer != null)
        {
            this.ViewState["UrlReferrer"] = Request.UrlReferrer.ToString();
        }
        else
        {
            this.ViewState["UrlReferrer"] = "/";
        }

    }
}
