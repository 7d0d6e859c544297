/*
 * Edits one portal_pagescontents row, chosen by the id query parameter. On first load it checks
 * MayWriteTree and fills in the title, show-title flag, order and HTML contents. Button1 checks
 * the permission again, writes the fields back with a parameterised update, reloads the opener and
 * closes the window.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Portal.BLL;

namespace Portal.Portal
{
    /// <summary>
    /// 编辑树节点的HTML文本控件
    /// </summary>
    public class Pagecontents : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected TextBox txt_title;
        protected CheckBox cb_isshowtitle;
        protected TextBox txt_orderid;
        protected Dotnet.Controls.HtmlEdit contents;
        protected Button Button1;
        public int id = 0;

        protected void Page_Load(object sender, EventArgs e)
        {
            // id is parsed on every request, postbacks included, so a missing or non-numeric id
            // throws. Being an int, it is the only value concatenated into the SQL statements.
            id = int.Parse(Request.QueryString["id"]);
            if (!Page.IsPostBack)
            {
                // 检查权限
                // 是否允许编辑WEB树内容
                if (!PortalHelper.GetPageSecurity().MayWriteTree)
                {
                    Helper.Result(this, "无权编辑");
                    Button1.Enabled = false;
                    return;
                }
                DataSet ds = DBHelper.Instance.ExeDataSet("select * from portal_pagescontents where id=" + id);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    txt_title.Text = dr["title"].ToString();
                    cb_isshowtitle.Checked = dr["isshowtitle"].ToString() == "1";
                    txt_orderid.Text = dr["orderid"].ToString();
                    contents.Text = dr["contents"].ToString();
                }
            }
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // The check is repeated here because the Page_Load check sits inside !IsPostBack and
            // does not run on the click postback.
            if (!PortalHelper.GetPageSecurity().MayWriteTree)
            {
                Helper.Result(this, "无权编辑");
                return;
            }
            string sql = "update portal_pagescontents set title=@title, isshowtitle=@isshowtitle, orderid=@orderid, contents=@contents where id=" + id;
            DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] {
                new SqlParameter("@title", txt_title.Text),
                new SqlParameter("@isshowtitle", cb_isshowtitle.Checked ? 1 : 0),
                new SqlParameter("@orderid", int.Parse(txt_orderid.Text)),
                new SqlParameter("@contents", contents.Text) });
            ClientScript.RegisterStartupScript(GetType(), "ok", "alert('操作成功'); window.opener.location.reload(); window.close();", true);
        }
    }
}
