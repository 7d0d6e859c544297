/*
 * Runs the second step of survey setup: it lists, edits and adds the questions of the survey named
 * by activeid. On first load it looks up the survey's treeid to build a preview link, and it hides
 * the next-step panel when op=edit. Row binding adds option and score links by question type and
 * sets the checkboxes of the row being edited. The updating handler copies those checkboxes and
 * the chosen type's text back into the data source command. Adding a question runs one SQL batch
 * that numbers the question and enforces the limit.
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
    public partial class step2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                var treeid = DBHelper.Instance.ExeScalar(@"   select treeid from survery_defineactive where  id=" + int.Parse(Request.QueryString["activeid"]));
                // A null result leaves out the preview link.
                if (treeid != null)
                {
                    this.lt_preview.Text = " <a target=_blank class='preview' href=../portal/appform.aspx?treeid=" + treeid + ">预览表单</a>";
                }
                if (Request.QueryString["op"] == "edit")
                {
                    pnl_next.Visible = false;
                }
            }
        }
        protected void GridView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                GridViewRow gr = e.Row;
                Label lbl_types = gr.FindControl("lbl_types") as Label;
                Label popup = gr.FindControl("popup") as Label;
                Label types = gr.FindControl("types") as Label;
                Label id = gr.FindControl("id") as Label;
                Label activeid = gr.FindControl("activeid") as Label;



                // Only the four list-like types get a link to items.aspx for their options; the
                // test trims and ignores case, so " checkboxlist" matches.
                if (types.Text.ToUpper().Trim() == "RADIOBUTTONLIST" || types.Text.ToUpper().Trim() == "CHECKBOXLIST" || types.Text.ToUpper().Trim() == "DROPDOWNLIST" || types.Text.ToUpper().Trim() == "GROUPOPTION")
                {

                    popup.Text = "   <a href=\"#\" onclick=\"openPop('items.aspx?id=" + id.Text + "&activeid=" + activeid.Text + "', '设定问题选项'); return false; \" style='color:Maroon'>设定问题选项</a>";
                    // GroupOption questions also get a CoinAndText.aspx link, keyed by the row's
                    // autoid rather than by its per-survey id.
                    if (types.Text.ToUpper().Trim() == "GROUPOPTION")
                    {
                        popup.Text += " <a href=\"#\" onclick=\"openPop('CoinAndText.aspx?autoid=" + ((DataRowView)e.Row.DataItem)["autoid"] + "','设定分值与文本'); return false; \" style='color:Maroon'>分值与范围</a>";
                    }
                }

            }
            // RowState is a set of flags, so the bitwise test also catches a row that is both
            // alternate and in edit mode; its checkboxes take the stored "1" flags.
            if ((e.Row.RowState & DataControlRowState.Edit) != 0)
            {
               
                DataRowView drv = e.Row.DataItem as DataRowView;
                CheckBox cb2_mustfilled=e.Row.FindControl("cb2_mustfilled") as CheckBox;
                CheckBox cb2_issinglerow=e.Row.FindControl("cb2_issinglerow") as CheckBox;
                cb2_mustfilled.Checked = drv["mustfilled"].ToString() == "1" ? true : false;
                cb2_issinglerow.Checked = drv["IsSingleRow"].ToString() == "1" ? true : false;


            }
        }
        protected void SqlDataSource1_Updating(object sender, SqlDataSourceCommandEventArgs e)
        {
            // The event carries no row, so the row being edited is found through EditIndex.
            GridViewRow gr = GridView1.Rows[GridView1.EditIndex];

            CheckBox cb2_mustfilled=gr.FindControl("cb2_mustfilled") as CheckBox;
            CheckBox cb2_issinglerow=gr.FindControl("cb2_issinglerow") as CheckBox;
            DropDownList dll2_itemtype=gr.FindControl("itemtype") as DropDownList;
            // The three parameters are overwritten only when the edit row supplied the checkbox; 1
            // or 0 is stored, and typesname takes the visible text of the chosen type.
            if(cb2_mustfilled!=null)
            {
            
            e.Command.Parameters["@mustfilled"].Value=  cb2_mustfilled.Checked ? 1 : 0;
            e.Command.Parameters["@issinglerow"].Value = cb2_issinglerow.Checked ? 1 : 0;
            e.Command.Parameters["@typesname"].Value = dll2_itemtype.SelectedItem.Text;
            }
        }
        protected void InsertButton_Click(object sender, EventArgs e)
        {
            // No SQL is sent until a question type is chosen.
            if (itemtype.SelectedIndex == -1)
            {
                Helper.Result(this, "请选择问题类型");
                return;
            }

            // The new id is one more than the survey's highest, starting at 1 when none exist.
            // Once the highest is above 29, the batch returns -1 and inserts nothing: a highest of
            // 29 gives id 30, and a highest of 30 gives -1. GroupOption questions are always
            // stored as required and single-row, whatever the checkboxes say.
            string sql = @"
        declare @cid int  
        select @cid=max(id) from Survery_subjects where activeid=@activeid   
         if(@cid is null)
          set @cid=0

         if(@cid>29)
         begin
           select -1
           return
         end 
   
        begin 
        if(@types='GroupOption')
        begin
         INSERT INTO [Survery_subjects] ([subject], [types], [id],activeid,mustfilled,typesname,col, issinglerow,bad,[mid],good,coin) 
        VALUES (@subject, @types, @cid+1,@activeid,1,@typesname,@col,1,@bad,@mid,@good,@coin ) 
        end
        else
        begin
        INSERT INTO [Survery_subjects] ([subject], [types], [id],activeid,mustfilled,typesname,col, issinglerow,bad,[mid],good,coin) 
        VALUES (@subject, @types, @cid+1,@activeid,@mustfilled,@typesname,@col,@issinglerow,@bad,@mid,@good,@coin ) 
        end

        end
       select 1
  ";

            // types receives the chosen option's value and typesname its text; coin takes the
            // dropdown's selected text.
            SqlParameter[] ps = new SqlParameter[] { new SqlParameter("@issinglerow", cb_issinglerow.Checked ? 1 : 0), new SqlParameter("@mustfilled", cb_mustfilled.Checked ? 1 : 0),new SqlParameter("@typesname", itemtype.SelectedItem.Text), new SqlParameter("@col", txt_col.Text),new SqlParameter("@bad", bad.Text),new SqlParameter("@mid", mid.Text),new SqlParameter("@good", good.Text), new SqlParameter("@types", itemtype.SelectedItem.Value), new SqlParameter("@coin", coin.SelectedItem.Text), new SqlParameter("@activeid", Request.QueryString["activeid"]), new SqlParameter("@subject", subjectTextBox.Text) };
            var result = DBHelper.Instance.ExeScalar(sql, ps);
            // A -1 is reported to the user; otherwise the grid is rebound so the new question
            // appears.
            if (int.Parse(result.ToString()) == -1)
            {
                Helper.Result(this, "ID不能够超过30");
            }
            else
                GridView1.DataBind();
        }
        protected void InsertCancelButton_Click(object sender, EventArgs e)
        {

        }

    }
}
