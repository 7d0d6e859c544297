/*
 * Builds the links to blankpage.aspx for each kind of page node: pages, pagedoc, pagephoto,
 * pageform and pagevote. Each link copies mid and, when present, treeid from this request, so the
 * next page knows which module to use and where in the tree to insert. When the browser sends a
 * referrer, it is stored in session state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Portal.Admin
{
    /// <summary>
    /// The configuation page of inserting a webpage module.
    /// </summary>
    public class Createpage : AdminPoweruserPage
    {
        protected System.Web.UI.WebControls.HyperLink HyperLink2;
        protected System.Web.UI.WebControls.HyperLink HyperLink5;
        protected System.Web.UI.WebControls.HyperLink HyperLink1;
        protected System.Web.UI.WebControls.HyperLink HyperLink3;
        protected System.Web.UI.WebControls.HyperLink HyperLink4;

        protected void Page_Load(object sender, EventArgs e)
        {

            if (Request.UrlReferrer != null)
            {
                // Session state is shared by all pages of the same session, so each visit that has
                // a referrer overwrites this value.
                Session["UrlReferrer"] = Request.UrlReferrer.ToString();
            }
            // Without treeid the links leave it out, and blankpage then inserts the node at 0.
            // Example: mid=7 gives "blankpage.aspx?mid=7&types=pagedoc" for HyperLink2.
            if (Request.QueryString["treeid"] == null)
            {
                HyperLink1.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&types=pages";
                HyperLink2.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&types=pagedoc";
                HyperLink3.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&types=pagephoto";
                HyperLink4.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&types=pageform";
                HyperLink5.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&types=pagevote";


            }
            else
            {
                // The query values are concatenated as received. Example: mid=7 and treeid=12 give
                // "blankpage.aspx?mid=7&treeid=12&types=pages".
                HyperLink1.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&treeid=" + Request.QueryString["treeid"] + "&types=pages";
                HyperLink2.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&treeid=" + Request.QueryString["treeid"] + "&types=pagedoc";
                HyperLink3.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&treeid=" + Request.QueryString["treeid"] + "&types=pagephoto";
                HyperLink4.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&treeid=" + Request.QueryString["treeid"] + "&types=pageform";
                HyperLink5.NavigateUrl = "blankpage.aspx?mid=" + Request.QueryString["mid"] + "&treeid=" + Request.QueryString["treeid"] + "&types=pagevote";

            }
        }
    }
}
