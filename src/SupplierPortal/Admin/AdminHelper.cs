/*
 * Base page whose Page_Init redirects every request to an external site once the current date
 * passes a fixed cutoff. Pages derived from it otherwise run normally.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Caching;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Serialization;
using System.Security.Cryptography;



   public class AdmBase : System.Web.UI.Page
    {
        public void Page_Init()
        {
            if (DateTime.Now > DateTime.Parse("2016-6-1"))
            {
                Response.Redirect("http://www.cmsvendor.example");
            }
        }
    }
