/*
 * Saves uploaded photos. Each non-empty posted file is written to a temp folder, resized into a
 * full image and a thumbnail, and recorded in portal_photoes under the group and category from the
 * query string. A client script then reloads the opener window and closes this one.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

namespace Portal.Admin
{
    public class addphoto : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected FileUpload FileUpload1;
        protected FileUpload FileUpload2;
        protected FileUpload FileUpload3;
        protected FileUpload FileUpload4;
        protected FileUpload FileUpload5;
        protected Button Button1;

        public string groupid = "0";
        public string catid = "0";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Either value stays "0" when its query key is absent.
            groupid = Request.QueryString["groupid"] ?? groupid;
            catid = Request.QueryString["catid"] ?? catid;
        }

        protected void Button1_Click(object sender, EventArgs e)
        {

            string username = UserHelper.GetUserName;
            int uid = UserHelper.GetUserId;
            
            string savepath = AppHelper.GetFileSavePath();
            string sitepath = AppHelper.GetAppPath();

            string filename = "";

            System.Web.HttpFileCollection attachments = System.Web.HttpContext.Current.Request.Files;
            // One timestamp is used per click, and the file index is appended to keep names apart,
            // for example stamp + "2" + ".jpg" for the third input.
            string stamp = System.DateTime.Now.ToString("yyyyMMddHHmmss");


            for (int i = 0; i < attachments.Count; i++)
            {
                System.Web.HttpPostedFile f = attachments[i];

                // An empty file name means that input was left blank.
                if (f.FileName != "")
                {
                    if (!Directory.Exists(Server.MapPath(savepath)))
                    {
                        Directory.CreateDirectory(Server.MapPath(savepath));
                    }
                    // Every stored file gets the .jpg extension, whatever was uploaded.
                    filename = stamp + i + ".jpg";

                    string tempsitefile = sitepath + "temp/" + filename;
                    string reallocalfile = savepath + filename;
                    string thumfile = savepath + "s" + filename;

                    f.SaveAs(Server.MapPath(tempsitefile));

                    // The full image is made with the 1200 and 1000 arguments, and the thumbnail
                    // with 200 and 100 under the same name prefixed by "s".
                    ImgHelper.MakeSmallImg(tempsitefile, reallocalfile, 1200, 1000);
                    ImgHelper.MakeSmallImg(tempsitefile, thumfile, 200, 100);
                    SqlCommand cmd = new SqlCommand();

                    SqlConnection conn = new SqlConnection(Helper.GetCon());
                    cmd.Connection = conn;
                    string sql1 = @"
                  insert into portal_photoes
                    (uid,title,thumpath,picpath,ispass,catid,istop,groupid,username) 
                    values (@uid,@title,@thumpath,@picpath,@ispass,@catid,@istop,@groupid,@username) ";
                    string titilename = System.IO.Path.GetFileName(f.FileName);
                    cmd.Parameters.AddWithValue("username", username);
                    cmd.Parameters.AddWithValue("uid", uid);
                    // The title is the file name minus its last four characters, so "beach.jpg"
                    // becomes "beach". A name shorter than four characters makes Substring throw.
                    cmd.Parameters.AddWithValue("title", titilename.Substring(0, titilename.Length - 4));

                    cmd.Parameters.AddWithValue("thumpath", thumfile);
                    cmd.Parameters.AddWithValue("picpath", reallocalfile);
                    // New photos are stored with ispass "0" and istop "0".
                    cmd.Parameters.AddWithValue("ispass", "0");


                    cmd.Parameters.AddWithValue("catid", catid);
                    cmd.Parameters.AddWithValue("istop", "0");
                    cmd.Parameters.AddWithValue("groupid", groupid);
                    cmd.CommandText = sql1;

                    conn.Open();
                    // The finally block closes the connection even when the insert throws.
                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            this.Page.RegisterClientScriptBlock("ok", "<script> window.opener.window.location.reload(); window.close();</script>");
        }
    }
}
