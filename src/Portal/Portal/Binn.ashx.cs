/*
 * Streams binary content stored in the database. When a "types" query value is present it sends an
 * image row from portal_pageimage: the thumbnail for "s" and the full image for any other value.
 * Otherwise it sends a document row from portal_pagedoc matched by both id and guid, and raises
 * its click count in the same batch. Both paths read one row, set the content type and a
 * Content-Disposition header with the file name UTF-8 encoded and URL-encoded, and close the
 * reader. They then write the bytes and end the response. A missing row gives status 404 and no
 * body.
 */
using System;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Text;
namespace Portal.Portal
{
    public class Binn : IHttpHandler
    {

       
        /// <summary>
        /// "types" is compared case-insensitively, so "S" also selects the thumbnail. When "types"
        /// is absent, the id and guid values go to the document path.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ClearContent();
            string types = context.Request.QueryString["types"];
            string guid = context.Request.QueryString["guid"];

            string id = context.Request.QueryString["id"];

            if (types != null)
            {
                if (types.Equals("s", StringComparison.InvariantCultureIgnoreCase))
                    this.ProcessImg(context, "s");
                else
                    this.ProcessImg(context, "o");
            }
            else
            {
                context.Response.ClearContent();
                this.ProcessDoc(context, id, guid);
            }
        }


        public void ProcessDoc(HttpContext context, string id, string guid)
        {
            ProcessDoc(context, id, guid, true);
        }

        /// <summary>
        /// isOpenInBroswer picks an inline disposition (shown in the browser) or an attachment
        /// disposition (downloaded). A missing guid returns with an empty response. int.Parse(id)
        /// below throws if id is missing or not numeric.
        /// </summary>
        public void ProcessDoc(System.Web.HttpContext context, string id, string guid, bool isOpenInBroswer)
        {
            if (guid == null) return;
            // A guid longer than 100 characters is cut to its first 80, so a 120-character guid is
            // matched on its first 80 characters only.
            if (guid.Length > 100)
            {

                guid = guid.Substring(0, 80);
            }
            // Doubling single quotes keeps the guid inside its SQL literal. The click update in
            // the same batch is keyed on id alone, not on guid.
            SqlDataReader sdr = DBHelper.Instance.ExeDataReader(@" select * from portal_pagedoc where id="+int.Parse(id)+@" and guid='"+guid.Replace("'", "''")+@"' update portal_pagedoc set click=click+1 where id="+int.Parse(id));
         
                if (!sdr.Read())
                {
                    sdr.Close();
                    context.Response.StatusCode = 404;
                    return;
                }

                string fileType = (sdr["contenttype"].ToString());
              
                int length = int.Parse((sdr["length"].ToString()));
               
                byte[] temp = (byte[])sdr["docs"];
                context.Response.Charset = "utf-8";
                context.Response.ContentType = fileType;
                 

                if (isOpenInBroswer)
                {
                    context.Response.AddHeader("Content-Disposition",
                                               "inline;filename=" +HttpUtility.UrlEncode(Encoding.UTF8.GetBytes(sdr["filename"].ToString())));
                }
                else
                {
                    context.Response.AddHeader("Content-Disposition",
                                               "attachment;filename=" + HttpUtility.UrlEncode(Encoding.UTF8.GetBytes(sdr["filename"].ToString())));
                }
          
                // The bytes and file name are already copied out, so the reader can be closed
                // before writing. Response.End then stops the rest of the request by raising
                // ThreadAbortException.
                sdr.Close();
 
                 
                context.Response.BinaryWrite(temp);
                context.Response.End();
            
            

        }

        /// <summary>
        /// For the full image, imagedata is aliased as imagethumdata, so the reading code below
        /// uses one column name for both cases.
        /// </summary>
        public void ProcessImg(HttpContext context, string types)
        {
            string id = context.Request.QueryString["id"];
            String sql = "";

            if (types == "s")
            {
                sql = " select filename,imagethumdata,contenttype,length from portal_pageimage where id=" + int.Parse(id);
            }
            else
            {
                sql = " select filename, imagedata as imagethumdata,contenttype,length from portal_pageimage where id=" + int.Parse(id);
            }
            SqlDataReader sdr = DBHelper.Instance.ExeDataReader(sql); 
                if (!sdr.Read())
                {
                    sdr.Close();
                    context.Response.StatusCode = 404;
                    return;
                }
                context.Response.Charset = "utf-8";


                string fileType = (sdr["contenttype"]).ToString();
                context.Response.ContentType = fileType;

                int length = int.Parse((sdr["length"]).ToString());
                byte[] temp = (byte[])sdr["imagethumdata"];
                context.Response.AddHeader("Content-Disposition", "inline;filename=" + HttpUtility.UrlEncode(Encoding.UTF8.GetBytes(sdr["filename"].ToString())));
                sdr.Close();
              
                context.Response.BinaryWrite(temp);

                context.Response.End();
               

        }


        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }

    }
}
