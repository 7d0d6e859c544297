/*
 * Runs the first step of defining a survey: it creates, edits or deletes one row of
 * survery_defineactive. A non-empty activeid in the query string selects edit mode. In edit mode
 * the form is filled from the row on first load, and the button updates that row. Without activeid
 * the delete button is hidden, and the button inserts a row and redirects to step2 with the new
 * id. The class dropdown is bound from DeptHelper.GetDept before the row's classname is applied,
 * so the stored value can be selected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Survery.admin
{
    public partial class step1 : System.Web.UI.Page
    {
        /// <summary>
        /// Both are reassigned from the query string on every request, postbacks included, so the
        /// click handlers see the current values; either may become null.
        /// </summary>
        string aid = "0";
        string treeid = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                this.txt_classname.DataSource = DeptHelper.GetDept();
                this.txt_classname.DataTextField = "catname";
                this.txt_classname.DataBind();
            }
            aid = Request.QueryString["activeid"];
            treeid = Request.QueryString["treeid"];
            // Any non-empty activeid means edit mode; a non-numeric value makes int.Parse throw.
            if (!string.IsNullOrEmpty(aid))
            {
                if (!Page.IsPostBack)
                {
                    LinkButton1.Text = "更新";
                    string sql = @"
 select * from survery_defineactive where id=" + int.Parse(aid);
                    var ds = DBHelper.Instance.ExeDataSet(sql);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        DataRow dr = ds.Tables[0].Rows[0];
                        this.title.Text = dr["title"].ToString();
                        DateTime begintime = DateTime.Parse(dr["begintime"].ToString());
                        DateTime endtime = DateTime.Parse(dr["endtime"].ToString());
                        // Year 1900 marks a survey without dates (the save handler stores it for
                        // blank boxes), so the boxes stay empty; the end date is shown only
                        // together with the start date.
                        if (begintime.Year != 1900)
                        {
                            this.txt_startdate.Text = begintime.ToString("yyyy-MM-dd");
                            this.txt_enddate.Text = endtime.ToString("yyyy-MM-dd");
                        }
                        this.intro.Text = dr["intro"].ToString();
                        // Flags count as on only when stored as "1"; any other value reads as
                        // unchecked.
                        this.cb_allowmultivote.Checked = dr["allowmultivote"].ToString() == "1" ? true : false;
                        this.cb_showinmyform.Checked = dr["showinmyform"].ToString() == "1" ? true : false;
                        // Setting Text selects the bound item with that value, which is why the
                        // DataBind above must come first.
                        this.txt_classname.Text = dr["classname"].ToString();
                        this.txt_prefix.Text = dr["prefix"].ToString();
                    }

                }
            }
            else
            {
                this.btn_del.Visible = false;
 
            }

        }

        protected void LinkButton1_Click(object sender, EventArgs e)
        {
            // A missing treeid is stored as 0.
            if (string.IsNullOrEmpty(treeid)) treeid = "0";
            // A blank date box becomes 1900-1-1, the value the load handler treats as no date.
            var begintime = DateTime.Parse("1900-1-1");
            var endtime = DateTime.Parse("1900-1-1");
            if (this.txt_startdate.Text != "")
            {
                begintime = DateTime.Parse(this.txt_startdate.Text);
            }
            if (txt_enddate.Text != "")
            {
                endtime = DateTime.Parse(this.txt_enddate.Text);
            }
            int b = cb_allowmultivote.Checked ? 1 : 0;
            // Line breaks in the title and intro are turned into <br> before storing.
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@title", this.title.Text.Replace("\r\n", "<br>")),
                new SqlParameter("@intro", this.intro.Text.Replace("\r\n", "<br>")),
                new SqlParameter("@uid",UserHelper.GetUserId),
                new SqlParameter("@username",UserHelper.GetUserName),
          new SqlParameter("@begintime", begintime),
                new SqlParameter("@endtime",endtime),
                  new SqlParameter("@allowmultivote",b),
                  new SqlParameter("@showinmyform", cb_showinmyform.Checked ? "1":"0"),
                  new SqlParameter("@classname", txt_classname.Text),
                  new SqlParameter("@prefix", txt_prefix.Text),
                  new SqlParameter("@treeid", treeid)};
            string sql = "";
            if (string.IsNullOrEmpty(aid))
            {
                // The trailing select returns the new row's identity, which ExeScalar hands back
                // as the id for the step2 redirect.
                sql = @" insert into survery_defineactive(title,intro,uid,username,begintime,endtime,allowmultivote,treeid,showinmyform,classname,prefix)
                        values(@title,@intro,@uid,@username,@begintime,@endtime,@allowmultivote,@treeid,@showinmyform,@classname,@prefix )
                        select @@Identity ";

                aid = DBHelper.Instance.ExeScalar(sql, ps).ToString();
                Response.Redirect("step2.aspx?activeid=" + aid);
            }
            else
            {
                // The update leaves uid, username and treeid as they were.
                sql = " update  survery_defineactive set  showinmyform=@showinmyform, classname=@classname, title=@title, intro=@intro, begintime=@begintime, endtime=@endtime, allowmultivote=@allowmultivote,prefix=@prefix where  id=" + int.Parse(aid);
                DBHelper.Instance.ExeNonquery(sql, ps);
                Helper.Result(this, "操作成功");
            }

        }

        protected void btn_del_Click(object sender, EventArgs e)
        {
            // The button is shown only in edit mode, and aid has just been read from this
            // postback's query string.
            DBHelper.Instance.ExeNonquery(" delete from survery_defineactive where id=" + int.Parse(aid));
            Helper.Result(this, "操作成功");
        }
    }
}
