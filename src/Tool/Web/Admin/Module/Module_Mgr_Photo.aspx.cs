/*
 * Photo list admin. The first load fills the category drop-down. Generate takes the posted photo
 * ids, selects up to 30 matching top and approved photos, fills a template and overwrites the
 * focus HTML page. Delete removes the posted photos, rebinds the list, refreshes the photo cache
 * prefix and reports success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Portal.Admin
{
    public partial class Module_Mgr_Photo : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                string sql = " SELECT  catid, catname  from portal_photocategory   ";

                ddl_cat.DataSource = DBHelper.Instance.ExeDataSet(sql);
                ddl_cat.DataTextField = "catname";
                ddl_cat.DataValueField = "catid";
                ddl_cat.DataBind();
            }
        }
        protected void btnGen_Click(object sender, EventArgs e)
        {
            int width = 290;
            int height = 230;
            string sql = "";
            string ids = Request["hf_ids"];
            // An empty selection is rejected with a message, while a missing field continues with
            // an id list of "-1".
            if (ids == "")
            {
                Helper.Result(this, "请选择图片");
                return;
            }

            // Only rows with istop=1 and ispass=1 are used, newest itemid first, capped at 30.
            sql = " select  top 30  moduleid as mid, tabid, itemid,catid,title, thumpath,url,moduleid   from v_photoes where istop=1 and ispass=1 and itemid in (" + ToIdList(ids) + ") order by itemid desc  ";

            this.GenWin8(sql, width, height);

        }
        public void GenWin8(string sql, int width, int height)//用于win8
        {
            // The template is read as UTF-16 (Encoding.Unicode), and the result is written as
            // UTF-8.
            string templateText = System.IO.File.ReadAllText(Server.MapPath("focus_template/template.txt"), Encoding.Unicode);
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            string focuspics = "";
            string focustext = "";
            int i = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // Single quotes are stripped from the title before HTML encoding, and the
                // thumbnail path is attribute-encoded. The query values in the link are written as
                // read.
                focuspics += "<div><div class=img-wz>" + HttpUtility.HtmlEncode(dr["title"].ToString().Replace("'", "")) + "</div><a  href='../portal/Photo_Detail.aspx?itemid=" + dr["itemid"] + "&photocatid=" + dr["catid"] + "&mid=" + dr["mid"] + "&tabid=" + dr["tabid"] + "' ><img src='" + HttpUtility.HtmlAttributeEncode(dr["thumpath"].ToString()) + "'></a></div>";
                focustext += "<li><a href='../portal/Photo_Detail.aspx?itemid=" + dr["itemid"] + "&photocatid=" + dr["catid"] + "&mid=" + dr["mid"] + "&tabid=" + dr["tabid"] + "' > <img src='" + HttpUtility.HtmlAttributeEncode(dr["thumpath"].ToString()) + "'  class=thum /></a></li>";
                i++;

            }

            // Replace substitutes every occurrence of each placeholder. With no rows selected,
            // both placeholders become empty.
            templateText = templateText.Replace("$ltpics$", focuspics);

            templateText = templateText.Replace("$lttext$", focustext);


            string xmlPath = Server.MapPath("../portal/focus.html");
            // The false argument overwrites the output file on each generation instead of
            // appending to it.
            StreamWriter sw = new StreamWriter(xmlPath, false, System.Text.Encoding.UTF8);
            sw.Write(templateText);
            sw.Close();



        }

        protected void btn_del_Click(object sender, EventArgs e)
        {

            string childSql = "";
            string ids = Request["hf_ids"];
            if (ids == "")
            {
                //do nothing
            }
            else
            {
                // A hard delete: the rows are removed from portal_photoes.
                childSql += " delete from portal_photoes   where itemid in (" + ToIdList(ids) + ")  ";
                if (childSql != "")
                {
                    DBHelper.Instance.ExeNonquery(childSql);
                    this.lv_lists.DataBind();
                    Helper.Refresh("cache_photo_list_");
                    Helper.Result(this, "操作成功");
                }
            }
        }

        /// <summary>
        /// Turns the posted list into integers only, for example "4,,9" becomes "4,9". It falls
        /// back to "-1" when nothing parses, so the SQL stays valid.
        /// </summary>
        private static string ToIdList(string ids)
        {
            List<string> list = new List<string>();
            foreach (string part in (ids ?? "").Split(','))
            {
                int id;
                if (int.TryParse(part.Trim(), out id))
                {
                    list.Add(id.ToString());
                }
            }
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "-1";
        }
    }
}
