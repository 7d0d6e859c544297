/*
 * Finishes the upload on first load by writing the session values from the two earlier pages into
 * portal_photoes. It then emits a script that reloads the window that opened this one and closes
 * this one. When istop is "1", it updates the row whose itemid matches the stored id, setting both
 * paths and marking it top. Otherwise it inserts a new row that starts unapproved.
 */
using System;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Portal
{
    public partial class UploadImgWithThum3 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                SqlCommand cmd = new SqlCommand();
                SqlConnection con = new SqlConnection(WebConfigurationManager.ConnectionStrings["connectionstring"].ToString());
                cmd.Connection = con;
                string commandtext="";
                // The earlier steps must have set the session values; a missing key makes ToString
                // throw before any SQL runs.
                if (Session["istop"].ToString() == "1")
                {
                    commandtext = @" update portal_photoes set thumpath=@thumpath,picpath=@picpath, istop=1 where itemid=@itemid  ";
                }
                else {
                    commandtext = @"
                  insert into portal_photoes(uid,title,thumpath,picpath,ispass,catid,istop,groupid,username) 
                              values (@uid,@title,@thumpath,@picpath,@ispass,@catid,@istop,@groupid,@username) ";
                }
                // Every parameter is added for both statements; SQL Server ignores the ones a
                // statement does not reference, so the update uses only thumpath, picpath and
                // itemid.
                cmd.Parameters.AddWithValue("username", UserHelper.GetUserName);
                cmd.Parameters.AddWithValue("uid", UserHelper.GetUserId);
                cmd.Parameters.AddWithValue("title", Session["title"].ToString());
                cmd.Parameters.AddWithValue("thumpath", Session["thumpath"].ToString());
                cmd.Parameters.AddWithValue("picpath", Session["orginFile"].ToString());
                // New rows always start with ispass "0".
                cmd.Parameters.AddWithValue("ispass", "0");
                cmd.Parameters.AddWithValue("catid", Session["catid"].ToString());
                cmd.Parameters.AddWithValue("istop", Session["istop"].ToString());
                cmd.Parameters.AddWithValue("itemid", Session["id"].ToString());
                cmd.Parameters.AddWithValue("groupid", Session["groupid"].ToString());
                cmd.CommandText = commandtext;
                con.Open();
                cmd.ExecuteNonQuery();
                con.Close();
                // The key "abc" keeps the script from being registered twice on the page.
                Page.RegisterClientScriptBlock("abc", "<script> window.opener.window.location.reload(); window.close();</script>");
            }


        }
    }
}
