/*
 * Renders a read-only detail view of one submitted survey or form entry by building the form's
 * controls at run time and then filling them with the stored answers. Page_Init first resolves the
 * active form from the query string, then reads that form's subjects and hands each one to
 * AddSingleLine (a full-width row) or AddCell (one of two cells in a shared row). These helpers
 * append literals, input controls and validators to the content panel, in order, to form an HTML
 * table. Once the controls exist, the matching survery_lists record fills the fixed fields and
 * every "ctrlN" control. GroupOption answers go to plain HTML radios, which a startup script
 * checks in the browser.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Mail;
using System.Data.SqlClient;
using System.Drawing;

namespace Portal.Portal
{
    public partial class AppformDetail : System.Web.UI.Page
    {
        /// <summary>
        /// Id of the active form definition. It stays "0" unless a treeid is supplied, and the SQL
        /// built in AddSingleLine and AddCell reads it, so Page_Init must set it before any control
        /// is built.
        /// </summary>
        public string activeid = "0";
        public int module = 0;
        /// <summary>
        /// Raw treeid query-string value. The SQL only ever uses its parsed numeric form.
        /// </summary>
        public string treeid = "0";

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// All the work runs in Init rather than Load, so the dynamically created controls exist
        /// early in the page life cycle, before postback data and view state are applied to them.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            bool IsSingleRow = false;
            // Only with a treeid is the form looked up by tree; otherwise activeid keeps its
            // default and the query below looks up id 0.
            if (Request.QueryString["treeid"] != null)
            {
                treeid = Request.QueryString["treeid"];
                long treeidValue;
                long.TryParse(treeid, out treeidValue);

                DataSet ds = new DataSet();
                // A treeid that fails to parse becomes 0. The code expects at least one matching
                // row and takes the first row's id as activeid.
                ds =DBHelper.Instance.ExeDataSet(" select * from survery_defineactive where treeid="+treeidValue );
                activeid = ds.Tables[0].Rows[0]["id"].ToString();
                string clientfun = ds.Tables[0].Rows[0]["clientfun"].ToString();
                string serverfun = ds.Tables[0].Rows[0]["serverfun"].ToString();
            }

            // Reads the form's header record (title, intro, dates, flags) by activeid.
            SqlDataReader rs = DBHelper.Instance.ExeDataReader(" select * from survery_defineactive where id=" + activeid );


            // If no form record matches, the page returns early and shows only its static markup,
            // with no dynamic fields and no stored answers.
            rs.Read();
            if (!rs.HasRows)
            {
                rs.Close();
                return;
            }
            // The form title is shown both in the page heading label and in the browser title.
            lbl_title.Text = rs["title"].ToString ();
            
            Header.Title = rs["title"].ToString();

            lbl_intro.Text = rs["intro"].ToString();

            DateTime begintime = DateTime.Parse(rs["begintime"].ToString());
            DateTime endtime = DateTime.Parse(rs["endtime"].ToString());
            bool ispublic = (rs["ispublic"].ToString() == "1")?true:false;
            bool allowmultivote = (rs["allowmultivote"].ToString() == "1") ? true : false;

            rs.Close();


            // Loads every subject (question) of the form. Each row's id later becomes the control
            // id "ctrl" + id, and "col", "types" and the bad/mid/good/coin values drive how
            // AddSingleLine or AddCell renders it.
            string showsql = @"SELECT  
             distinct  
             id,  col, mustfilled,
            types,  isSingleRow,
            subject , bad,[mid],good,coin FROM       
            survery_subjects  
            where activeid=" + activeid;

            DataSet ds1 = DBHelper.Instance.ExeDataSet(showsql);


            int i = 0;
            int count = ds1.Tables[0].Rows.Count;

            // Walks the subjects and pairs consecutive non-single-row subjects into one table row.
            // For example, with rows A(0), B(0), C(1), D(0), A and B share a row and k jumps to 2,
            // C gets its own line, and D, being last, gets a cell plus empty padding.
            for (int k = 0; k < count; k++)
            {
                // i is the index of the row after the current one, used to look ahead for a
                // partner cell.
                i = k + 1;

                DataRow dr = ds1.Tables[0].Rows[k];

                //控件类型
                string types = dr["types"].ToString();

                //合列
                int col = int.Parse(dr["col"].ToString());

                //标题
                string subjects = dr["subject"].ToString();


                //id
                string id = dr["id"].ToString();

                //自动产生的控件name id值。
                string ctrlid = "ctrl" + id;

                //是否必填
                bool mustfilled = (dr["mustfilled"].ToString() == "1") ? true : false;

                //是否独占一行
                IsSingleRow = (dr["IsSingleRow"].ToString() == "1") ? true : false;

                string bad = dr["bad"].ToString();

                string mid = dr["mid"].ToString();
                string good = dr["good"].ToString();

                int coin = int.Parse(dr["coin"].ToString());
                // A subject flagged to sit alone gets a full-width row, and the loop advances by
                // one.
                if (IsSingleRow)
                {
                    AddSingleLine(id, types, subjects, ctrlid, mustfilled, col, bad, mid, good, coin);
                }

                else
                {
                    // A following row exists, so the current subject can try to share its row with
                    // it.
                    if (i <= count - 1)
                    {
                        DataRow dr1 = ds1.Tables[0].Rows[i];
                        // Both subjects are half-width, so both go into one <tr> as two
                        // label/input cell pairs.
                        if (dr1["IsSingleRow"].ToString() == "0")
                        {
                            Literal ltr_cell1 = new Literal();
                            ltr_cell1.Text = "<tr> ";
                            content.Controls.Add(ltr_cell1);

                            AddCell(id, types, subjects, ctrlid, mustfilled, col);
                            AddCell(dr1["id"].ToString(), dr1["types"].ToString(), dr1["subject"].ToString(), "ctrl" + dr1["id"].ToString(), (dr1["mustfilled"].ToString() == "1") ? true : false, int.Parse(dr1["col"].ToString()));
                            Literal ltr_cell2 = new Literal();
                            ltr_cell2.Text = "</tr> ";
                            content.Controls.Add(ltr_cell2);
                        }
                        else
                        {
                            // The next subject needs its own row, so the current one is padded
                            // with two empty cells to fill out the four-column row, and the next
                            // one is then rendered as a full-width line.
                            Literal ltr_cell1 = new Literal();
                            ltr_cell1.Text = "<tr> ";
                            content.Controls.Add(ltr_cell1);

                            AddCell(id, types, subjects, ctrlid, mustfilled, col);

                            Literal ltr_cell2 = new Literal();
                            ltr_cell2.Text = " <td>&nbsp;</td><td>&nbsp;</td></tr> ";
                            content.Controls.Add(ltr_cell2);

                            AddSingleLine(dr1["id"].ToString(), dr1["types"].ToString(), dr1["subject"].ToString(), "ctrl" + dr1["id"].ToString(), (dr1["mustfilled"].ToString() == "1") ? true : false, int.Parse(dr1["col"].ToString()), dr1["bad"].ToString(), dr1["mid"].ToString(), dr1["good"].ToString(), int.Parse(dr1["coin"].ToString()));

                        }

                    }
                    else
                    {
                        // The current subject is the last row (i equals count), so Rows[i - 1] is
                        // the current row itself, and it is rendered without a partner.
                        DataRow dr1 = ds1.Tables[0].Rows[i - 1];

                        if (dr1["IsSingleRow"].ToString() == "0")
                        {
                            Literal ltr_cell1 = new Literal();
                            ltr_cell1.Text = "<tr> ";
                            content.Controls.Add(ltr_cell1);

                            AddCell(dr1["id"].ToString(), dr1["types"].ToString(), dr1["subject"].ToString(), "ctrl" + dr1["id"].ToString(), (dr1["mustfilled"].ToString() == "1") ? true : false, int.Parse(dr1["col"].ToString()));

                            Literal ltr_cell2 = new Literal();
                            ltr_cell2.Text = " <td>&nbsp;</td><td>&nbsp;</td></tr> ";
                            content.Controls.Add(ltr_cell2);
                        }

                        else
                            AddSingleLine(dr1["id"].ToString(), dr1["types"].ToString(), dr1["subject"].ToString(), "ctrl" + dr1["id"].ToString(), (dr1["mustfilled"].ToString() == "1") ? true : false, int.Parse(dr1["col"].ToString()), bad, mid, good, coin);

                    }
                    // Skips the look-ahead row, which the branches above have already rendered, so
                    // no subject is emitted twice.
                    k++;

                }

            }

            // An id that is missing or unparsable becomes 0. The code expects a survery_lists row
            // with this id and reads the first one.
            long listid;
            long.TryParse(Request.QueryString["id"], out listid);

            // Fetches the stored submission whose fixed fields and ctrl1..ctrlN columns fill the
            // form.
            DataSet dsInfo = DBHelper.Instance.ExeDataSet("select * from dbo.survery_lists where id=" + listid );
            DataRow drINfo = dsInfo.Tables[0].Rows[0];

            truename.Text = drINfo["username"].ToString();
            dept.Text = drINfo["dept"].ToString();

            mobile.Text = drINfo["mobile"].ToString();

            email.Text = drINfo["email"].ToString();
            lbl_dt.Text = drINfo["createdate"].ToString();

            lbl_orderno.Text = drINfo["orderno"].ToString();
            lbl_id.Text = drINfo["id"].ToString();

            // Tries control ids ctrl1 through ctrl30 and reads the same-named column from the
            // submission row, so only subjects whose id falls in 1..30 are filled.
            for (int k = 1; k < 31; k++)
            {

                Control mycontrol = content.FindControl("ctrl" + k);

                if (mycontrol == null)
                    continue;
                // A control is filled only when its ClientID equals the bare "ctrl" + k.
                if (mycontrol.ClientID == "ctrl" + k)
                {
                    if (mycontrol is TextBox)
                    {
                        ((TextBox)mycontrol).Text = drINfo["ctrl" + k].ToString();
                    
                    }
                    else if (mycontrol is Label)
                    {
                        ((Label)mycontrol).Text = drINfo["ctrl" + k].ToString();
                    }
                    else if (mycontrol is DropDownList)
                    {
                        // FindByText returns null when the stored text matches no item, and the
                        // empty catch then swallows the resulting exception, so the list keeps its
                        // default selection.
                        try
                        {
                            DropDownList dp = (DropDownList)mycontrol;
                            dp.Items.FindByText(drINfo["ctrl" + k].ToString()).Selected = true;
                        }
                        catch { };
                    }
                    else if (mycontrol is RadioButtonList)
                    {
                        // Same matching as the drop-down: the radio item whose text equals the
                        // stored value is selected, and a missing match is ignored.
                        try
                        {
                            RadioButtonList ra = (RadioButtonList)mycontrol;
                            ra.Items.FindByText(drINfo["ctrl" + k].ToString()).Selected = true;
                  
                        }
                        catch { };

                    }

                  else if (mycontrol is CheckBoxList)
                    {
                        try
                        {
                            // The stored text is handed to Helper.SetCheckBoxListText to mark
                            // items, and any exception it raises is swallowed.
                            CheckBoxList cbl = (CheckBoxList)mycontrol;
                            Helper.SetCheckBoxListText(drINfo["ctrl" + k].ToString(), cbl);
                        }
                        catch { };

            }
                }

            }



            //分组单选框
            int groupcount = int.Parse((DBHelper.Instance.ExeScalar(" select count(*) from survery_subjects where activeid=" + activeid + " and types='GroupOption'")).ToString());
            
            // GroupOption answers are plain HTML radios, not server controls, so they can only be
            // preselected by client script.
            if (groupcount > 0)
            {
                // Lists the itemid of every option that belongs to a GroupOption subject of this
                // form. Each itemid names one radio group.
                string cx = @"

  
  select  itemid  from dbo.survery_options where activeid=" + activeid + @" and id in
  ( 
  SELECT  id
  FROM   [survery_subjects] where activeid=" + activeid + @" and types='GroupOption'
  )

";

                DataSet ds = DBHelper.Instance.ExeDataSet(cx);

                // Builds a scalar query "select ctrlA+ctrlB+... from survery_lists", one term per
                // GroupOption subject, so the stored answers come back as one value joined by SQL
                // +.
                string sql2 = @"

   SELECT  id
  FROM  [survery_subjects] where activeid=" + activeid + @" and types='GroupOption'
"; string sql = " select ";


                foreach (DataRow dr in DBHelper.Instance.ExeDataSet( sql2).Tables[0].Rows)
                {
                    sql = sql + " ctrl" + dr["id"] + "+";
                }
                


                // Drops the trailing "+" left by the loop. With no rows the text stays "select "
                // and nothing is trimmed.
                if(sql.EndsWith("+"))
                    sql = sql.Substring(0, sql.Length - 1);


                sql = sql + " from survery_lists where  id=" + listid ;
                object obj = DBHelper.Instance.ExeScalar(sql);

                string funstr = "";

                // The combined value is split on ';', and each part is the chosen scale value for
                // one option, in order.
                string[] ss = obj.ToString().Split(';');

                // Option row k is paired with part ss[k] by position, so ss must hold at least as
                // many parts as there are option rows.
                for (int k = 0; k < ds.Tables[0].Rows.Count; k++)
                {
                    DataRow dr = ds.Tables[0].Rows[k];

                    // Emits a jQuery statement that checks the radio with name groupoption{itemid}
                    // and value equal to the stored part. The value is JavaScript-string-encoded
                    // before being placed in the selector.
                    funstr = funstr + "$('input[type=radio][name=groupoption" + dr["itemid"] + "][value=" + HttpUtility.JavaScriptStringEncode(ss[k]) + "]').attr('checked', true);";

                }

                // All the radio-checking statements run together in one startup script registered
                // under the key "ok".
                this.Page.RegisterStartupScript("ok", "<script>" + funstr + "</script>");
                }


        }


        /// <summary>
        /// Appends one full-width table row for a subject: a label cell, then a value cell spanning
        /// three columns, so the row matches the width of two AddCell pairs. The control gets ID
        /// ctrlid, which Page_Init uses later to find it and fill in the stored answer. Unknown
        /// types add nothing.
        /// </summary>
        public void AddSingleLine(string id, string types, string subjects, string ctrlid, bool mustfilled, int col,string badword,string midword,string goodword,int coin)
        {
            Literal ltr_1;
            Literal ltr_2;
            // TextBox, Date and MultiTextBox share one path and differ only in text mode, CSS
            // class and the Date calendar hook.
            switch (types)
            {
                case "TextBox":
                case "Date":
                case "MultiTextBox":
                    ltr_1 = new Literal();
                    // The subject text is placed into the HTML unencoded.
                    ltr_1.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td class=tdValue colSpan=3> ";
                    content.Controls.Add(ltr_1);
                    TextBox tb = new TextBox();
                    tb.ID = ctrlid;
                    if (types == "MultiTextBox")
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.CssClass = "votemultitextboxL";

                    }
                    else
                    {


                        // A Date field is an ordinary text box that calls the client-side
                        // ShowCalendar function when clicked.
                        if (types == "Date")
                        {
                            tb.Attributes.Add("onclick", "javascript:ShowCalendar(this)");
                            tb.CssClass = "votedateL";
                        }
                        else
                            tb.CssClass = "votetextboxL";



                    }
                    content.Controls.Add(tb);


                    // A required field adds a RequiredFieldValidator bound to ctrlid, and it must
                    // come after the text box because it refers to the box by ID.
                    if (mustfilled)
                    {
                        RequiredFieldValidator rfv = new RequiredFieldValidator();

                        rfv.ID = "rfv_" + ctrlid;
                        rfv.ControlToValidate = ctrlid;
                        rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic;
                        rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }


                    ltr_2 = new Literal();
                    ltr_2.Text = "</td></tr> ";
                    content.Controls.Add(ltr_2);
                    break;
                // A Label subject shows its text in the value cell and leaves the label cell
                // blank.
                case "Label":
                    ltr_1 = new Literal();
                    ltr_1.Text = "  <tr > <td class=tdLabel>&nbsp;</td>  <td  class=tdValue  colSpan=3> ";
                    content.Controls.Add(ltr_1);
                    Label label = new Label();
                    label.ID = ctrlid;
                    label.Text = subjects;
                    label.CssClass = "votelabel";

                    content.Controls.Add(label);

                    ltr_2 = new Literal();
                    ltr_2.Text = "</td></tr> ";
                    content.Controls.Add(ltr_2);
                    break;
                // A FileUpload subject renders as a label showing the subject text, not as an
                // upload control.
                case "FileUpload":
                    ltr_1 = new Literal();
                    ltr_1.Text = "  <tr > <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> ";
                    content.Controls.Add(ltr_1);
                    label = new Label();
                    label.ID = ctrlid;
                    label.Text = subjects;

                    content.Controls.Add(label);

                    ltr_2 = new Literal();
                    ltr_2.Text = "</td></tr> ";
                    content.Controls.Add(ltr_2);
                    break;
                // The check-box list lays out its options horizontally, with the subject's col
                // value as the number of repeat columns.
                case "CheckBoxList":
                    ltr_1 = new Literal();
                    ltr_1.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> ";
                    content.Controls.Add(ltr_1);

                    CheckBoxList cblist = new CheckBoxList();
                    cblist.RepeatColumns = col;
                    cblist.CssClass = "votecheckboxlist";
                    cblist.RepeatDirection = RepeatDirection.Horizontal;
                    cblist.ID = ctrlid;
                    // Static ClientIDMode makes the rendered id exactly ctrlid.
                    cblist.ClientIDMode =ClientIDMode.Static;


                    // Loads this subject's options from survery_options by form and subject id.
                    // Each item text becomes both the text and the value of a ListItem, which is
                    // why Page_Init matches answers by text. The connection is opened here and
                    // closed after reading.
                    SqlCommand cmd = new SqlCommand();

                    SqlConnection cn = new SqlConnection(Helper.GetCon());
                    cmd.Connection = cn;
                    cmd.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    cn.Open();

                    SqlDataReader rs = cmd.ExecuteReader();


                    while (rs.Read())
                    {
                        ListItem li = new ListItem(rs["item"].ToString());
                        cblist.Items.Add(li);

                    }

                    cn.Close();
                    content.Controls.Add(cblist);

                    // A CheckBoxList cannot use RequiredFieldValidator, so a CustomValidator with
                    // no ControlToValidate calls the client function CheckItem instead.
                    if (mustfilled)
                    {
                        CustomValidator rfv = new CustomValidator();

                        rfv.ID = "Validator_" + ctrlid;

                        rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic;
                        rfv.ClientValidationFunction = "CheckItem";
                        rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }


                    ltr_2 = new Literal();
                    ltr_2.Text = "</td></tr> ";
                    content.Controls.Add(ltr_2);
                    break;

                // Options load the same way as for the check-box list. No validator is added on
                // this path.
                case "DropDownList":
                    ltr_1 = new Literal();
                    ltr_1.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> ";
                    content.Controls.Add(ltr_1);

                    DropDownList ddl = new DropDownList();
                    ddl.CssClass = "votedowndownlist";
                    ddl.ID = ctrlid;


                    cmd = new SqlCommand();

                    cn = new SqlConnection(Helper.GetCon());
                    cmd.Connection = cn;
                    cmd.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    cn.Open();

                    rs = cmd.ExecuteReader();

                    while (rs.Read())
                    {
                        ListItem li = new ListItem(rs["item"].ToString());
                        ddl.Items.Add(li);

                    }

                    cn.Close();
                    content.Controls.Add(ddl);



                    ltr_2 = new Literal();
                    ltr_2.Text = "</td></tr> ";
                    content.Controls.Add(ltr_2);
                    break;
                // Uses horizontal layout with col repeat columns, like the check-box list, but a
                // RequiredFieldValidator can target a RadioButtonList directly.
                case "RadioButtonList":
                    ltr_1 = new Literal();
                    ltr_1.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue   colSpan=3> ";
                    content.Controls.Add(ltr_1);
                    RadioButtonList rdolist = new RadioButtonList();

                    rdolist.ID = ctrlid;
                    rdolist.RepeatColumns = col;
                    rdolist.CssClass = "voteradiobuttonlist";
                    rdolist.RepeatDirection = RepeatDirection.Horizontal;

                    cmd = new SqlCommand();

                    cn = new SqlConnection(Helper.GetCon());
                    cmd.Connection = cn;
                    cmd.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    cn.Open();

                    rs = cmd.ExecuteReader();

                    while (rs.Read())
                    {
                        ListItem li = new ListItem(rs["item"].ToString());
                        rdolist.Items.Add(li);

                    }

                    cn.Close();
                    content.Controls.Add(rdolist);


                    if (mustfilled)
                    {
                        RequiredFieldValidator rfv = new RequiredFieldValidator();

                        rfv.ID = "rfv_" + ctrlid;
                        rfv.ControlToValidate = ctrlid;
                        rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic;
                        rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }

                    ltr_2 = new Literal();
                    ltr_2.Text = "   </td></tr> ";
                    content.Controls.Add(ltr_2);
                    break;
                // Renders a rating grid: one row per option, with coin radio buttons scored
                // 1..coin. It is built as raw HTML rather than server controls.
                case "GroupOption":
                    string thead = "";
                    string trText = "";

                    string table = "";

                    // Position of the middle label. For coin = 5, half = 3, so the header reads
                    // bad, blank, mid, blank, good.
                    int half = (coin + 1) / 2;
                    thead += "<tr>";
                    thead += "<th>&nbsp;</th>";
                    thead += "<th class=head1>&nbsp;</th>";
                    // The checks run in order, so k == 1 wins over the others. With coin = 2, half
                    // is 1, so only bad and good appear, and with coin = 1 only bad appears.
                    for (int k = 1; k <= coin; k++)
                    {

                        if (k == 1)
                        {
                            thead = thead + "<th>" + badword + "</th>";
                        }
                        else if (k == half)
                        {
                            thead = thead + "<th>" + midword + "</th>";
                        }
                        else if (k == coin)
                        {
                            thead = thead + "<th>" + goodword + "</th>";
                        }
                        else
                        {
                            thead += "<th>&nbsp;</th>";
                        }
                    }
                    thead += "</tr>";


                    trText = "<tr>";
                    trText += "<td>&nbsp;</td>";
                    trText += "<td class=cell1 >&nbsp;</td>";

                    // The second row numbers the scale columns 1..coin under the header words.
                    for (int k = 1; k <= coin; k++)
                    {
                        trText = trText + "<td>" + k + "</td>";
                    }

                    trText += "</tr>";

                    table = "<table class='grouption'>" + thead + trText;

                    cmd = new SqlCommand();
                    cn = new SqlConnection(Helper.GetCon());
                    cmd.Connection = cn;
                    cmd.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    cn.Open();
                    rs = cmd.ExecuteReader();
                    string trHtml = "";
                    // One grid row per option. Every radio in a row shares the name
                    // groupoption{itemid}, so only one score per option can be chosen, and its
                    // value is the score k.
                    while (rs.Read())
                    {
                        trHtml = "";

                        trHtml = "<tr>";
                        trHtml = trHtml + "<td>" + rs["item"] + "</td>";
                        trHtml = trHtml + "<td class=cell1>&nbsp;</td>";


                        for (int k = 1; k <= coin; k++)
                        {
                            trHtml = trHtml + "<td> <input type=radio value=" + k + "  name=groupoption" + rs["itemid"].ToString() + " > </td>";
                        }

                        trHtml += "</tr>";

                        table += trHtml;

                    }
                    cn.Close();

                    table += "</table>";

                    // The grid is wrapped in the same label/value row layout as the other
                    // full-width subjects.
                    ltr_1 = new Literal();
                    ltr_1.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue   colSpan=3> ";
                    content.Controls.Add(ltr_1);


                    Literal ltr_table = new Literal();
                    ltr_table.Text = table;

                    content.Controls.Add(ltr_table);

                    ltr_2 = new Literal();
                    ltr_2.Text = "   </td></tr> ";
                    content.Controls.Add(ltr_2);


                    break;

                default:
                    break;
            }



        }


        /// <summary>
        /// Appends one label/input pair (two &lt;td&gt; cells) for a half-width subject. The caller
        /// opens and closes the &lt;tr&gt; around one or two of these. Control creation, IDs,
        /// option loading and validators follow AddSingleLine, but with half-width CSS classes, and
        /// GroupOption and unknown types add nothing here.
        /// </summary>
        public void AddCell(string id, string types, string subjects, string ctrlid, bool mustfilled, int col)
        {
            Literal ltr_1;
            switch (types)
            {

                case "TextBox":
                case "Date":
                case "MultiTextBox":
                    ltr_1 = new Literal();
                    // Unlike the full-width version, the input cell has no colSpan, so two pairs
                    // fill the four columns.
                    ltr_1.Text = "  <td class=tdLabel >" + subjects + "</td>  <td class=gwTdInput> ";
                    content.Controls.Add(ltr_1);
                    TextBox tb = new TextBox();
                    tb.ID = ctrlid;
                    if (types == "MultiTextBox")
                    {
                        tb.TextMode = TextBoxMode.MultiLine;
                        tb.CssClass = "votemultitextbox";
                        
                    }
                    else
                    {


                        if (types == "Date")
                        {
                            tb.Attributes.Add("onclick", "javascript:ShowCalendar(this)");
                            tb.CssClass = "votedate";
                        }
                        else
                            tb.CssClass = "votetextbox";



                    }
                    content.Controls.Add(tb);


                    if (mustfilled)
                    {
                        RequiredFieldValidator rfv = new RequiredFieldValidator();

                        rfv.ID = "rfv_" + ctrlid;
                        rfv.ControlToValidate = ctrlid;
                        rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic;
                        rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }

                    Literal ltr_2 = new Literal();
                    ltr_2.Text = "</td> ";
                    content.Controls.Add(ltr_2);
                    break;
                case "Label":
                    ltr_1 = new Literal();
                    // A Label subject spans both of its cells with colspan=2 and shows the subject
                    // text in them.
                    ltr_1.Text = "  <td class=gwTdLabel  colspan=2> ";
                    content.Controls.Add(ltr_1);
                    Label label = new Label();
                    label.ID = ctrlid;
                    label.Text = subjects;
                    label.CssClass = "votelabel";

                    content.Controls.Add(label);

                    ltr_2 = new Literal();
                    ltr_2.Text = "</td> ";
                    content.Controls.Add(ltr_2);
                    break;

                case "FileUpload":
                    ltr_1 = new Literal();
                    ltr_1.Text = "  <td class=tdLabel >" + subjects + "</td>  <td class=gwTdInput> ";
                    content.Controls.Add(ltr_1);
                    label = new Label();
                    label.ID = ctrlid;
                    label.Text = subjects;

                    content.Controls.Add(label);

                    ltr_2 = new Literal();
                    ltr_2.Text = "</td> ";
                    content.Controls.Add(ltr_2);
                    break;
                // Options load from survery_options as in AddSingleLine, and the rendered id is
                // forced to ctrlid.
                case "CheckBoxList":
                    ltr_1 = new Literal();
                    ltr_1.Text = "  <td class=tdLabel >" + subjects + "</td>  <td  class=tdValue> ";
                    content.Controls.Add(ltr_1);

                    CheckBoxList cblist = new CheckBoxList();
                    cblist.RepeatColumns = col;
                    cblist.CssClass = "votecheckboxlist";
                    cblist.RepeatDirection = RepeatDirection.Horizontal;
                    cblist.ID = ctrlid;
                    cblist.ClientIDMode = ClientIDMode.Static;


                    SqlCommand cmd = new SqlCommand();

                    SqlConnection cn = new SqlConnection(Helper.GetCon());
                    cmd.Connection = cn;
                    cmd.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    cn.Open();

                    SqlDataReader rs = cmd.ExecuteReader();



                    while (rs.Read())
                    {
                        ListItem li = new ListItem(rs["item"].ToString());
                        cblist.Items.Add(li);

                    }

                    cn.Close();
                    content.Controls.Add(cblist);

                    // A required check-box list is validated on the client by CheckItem through a
                    // CustomValidator.
                    if (mustfilled)
                    {
                        CustomValidator rfv = new CustomValidator();

                        rfv.ID = "Validator_" + ctrlid;

                        rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic;
                        rfv.ClientValidationFunction = "CheckItem";
                        rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }


                    ltr_2 = new Literal();
                    ltr_2.Text = "</td> ";
                    content.Controls.Add(ltr_2);
                    break;

                case "DropDownList":
                    ltr_1 = new Literal();
                    ltr_1.Text = "   <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue> ";
                    content.Controls.Add(ltr_1);

                    DropDownList ddl = new DropDownList();
                    ddl.CssClass = "votedowndownlist";
                    ddl.ID = ctrlid;


                    cmd = new SqlCommand();

                    cn = new SqlConnection(Helper.GetCon());
                    cmd.Connection = cn;
                    cmd.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    cn.Open();

                    rs = cmd.ExecuteReader();

                    while (rs.Read())
                    {
                        ListItem li = new ListItem(rs["item"].ToString());
                        ddl.Items.Add(li);

                    }

                    cn.Close();
                    content.Controls.Add(ddl);

                    ltr_2 = new Literal();
                    ltr_2.Text = "</td> ";
                    content.Controls.Add(ltr_2);
                    break;
                // The radio list is built like the full-width one, with a RequiredFieldValidator
                // when mustfilled is set.
                case "RadioButtonList":

                    ltr_1 = new Literal();
                    ltr_1.Text = " <td class=gwTdLabel >" + subjects + "</td>  <td  class=tdValue> ";
                    content.Controls.Add(ltr_1);
                    RadioButtonList rdolist = new RadioButtonList();

                    rdolist.ID = ctrlid;
                    rdolist.RepeatColumns = col;
                    rdolist.CssClass = "voteradiobuttonlist";
                    rdolist.RepeatDirection = RepeatDirection.Horizontal;

                    cmd = new SqlCommand();

                    cn = new SqlConnection(Helper.GetCon());
                    cmd.Connection = cn;
                    cmd.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    cn.Open();

                    rs = cmd.ExecuteReader();

                    while (rs.Read())
                    {
                        ListItem li = new ListItem(rs["item"].ToString());
                        rdolist.Items.Add(li);

                    }

                    cn.Close();
                    content.Controls.Add(rdolist);


                    if (mustfilled)
                    {
                        RequiredFieldValidator rfv = new RequiredFieldValidator();

                        rfv.ID = "rfv_" + ctrlid;
                        rfv.ControlToValidate = ctrlid;
                        rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic;
                        rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }

                    ltr_2 = new Literal();
                    ltr_2.Text = "   </td> ";
                    content.Controls.Add(ltr_2);
                    break;

                default:
                    break;
            }
        }
    }
}
