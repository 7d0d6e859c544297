/*
 * Builds a survey form at runtime from database definitions and saves one filled-in submission.
 * Page_Init runs on every request, including postbacks, and does three things: it resolves the
 * treeid query value to an activity row, then lays out its subject rows inside the content panel,
 * then uses AddCell for two-per-row items and AddSingleLine for full-width items. Page_Load fills
 * the applicant fields from the signed-in user's profile on the first request and checks read
 * permission. Button1_Click finds each rebuilt control again by its "ctrl"+id name, inserts one
 * row into survery_lists and then stamps it with a daily order number. The fields activeid and
 * treeid are the state shared between these steps.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

using System.CodeDom.Compiler;  //提供动态语言编译器对应的接口
using System.Reflection;   // 反射，程序集，模块，类型等

using System.Collections;

using System.Data;
using Microsoft.CSharp;

namespace Portal.Survery
{
    public partial class AppForm : System.Web.UI.Page
    {
        /// <summary>
        /// Starts as "0" and is set from the activity row's id in Page_Init, and again in
        /// Button1_Click. AddCell and AddSingleLine use it to load option rows, so it must be set
        /// before they run.
        /// </summary>
        public string activeid = "0";
        public int module = 0;
        /// <summary>
        /// Holds the raw treeid query string. Button1_Click inserts it as a parameter and puts it
        /// in the redirect URL. It keeps its value on postback because Page_Init sets it again on
        /// each request.
        /// </summary>
        public string treeid = "0";
        public bool isvote = true;
        /// <summary>
        /// Runs after Page_Init, so the dynamic controls already exist here.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            // The profile values are only written on the first request. On a postback, text the
            // user changed in these boxes is kept rather than reset.
            if (!Page.IsPostBack)
            {
                // A user id of 0 or less leaves the four applicant boxes empty, and the user can
                // type into them.
                if (UserHelper.GetUserId > 0)
                {
                    // Reads only row 0 of the user lookup. Its displayname, department, email and
                    // tel columns fill the name, department, email and mobile boxes.
                    DataTable dt = UsersHelper.GetUserInfoById(UserHelper.GetUserId);
                    truename.Text = dt.Rows[0]["displayname"].ToString();
                    dept.Text = dt.Rows[0]["department"].ToString();
                    email.Text = dt.Rows[0]["email"].ToString();
                    mobile.Text = dt.Rows[0]["tel"].ToString();
                }


                //   权限设定前的赋值处理 

                PageSecurity pageSecurity = PortalHelper.GetPageSecurity();

                // Without tree read rights, Helper.Result is handed the "no permission to view"
                // message and the parent path.
                if (!pageSecurity.MayReadTree)
                {
                    Helper.Result(Page, "无权查看", "../");
                }
            }

        }


        /// <summary>
        /// Dynamic controls are created here, not in Page_Load, and on every request. On postback
        /// the framework can then restore their posted values and view state before Button1_Click
        /// reads them.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            //不存在参数，一律返回

            int treeid_forchecking;
            // Parses treeid only to check it. A missing value throws ArgumentNullException and a
            // non-number such as "abc" throws FormatException. Either way the method returns with
            // no form built and activeid left at "0".
            try { treeid_forchecking = int.Parse(Request.QueryString["treeid"]); }
            catch { return; }

            // Reused for each subject row to hold that row's IsSingleRow flag.
            bool isSingleRow = false;
            // Always true by this point, because the parse above would have failed on a missing
            // value.
            if ((Request.QueryString["treeid"] != null))
            {
                treeid = Request.QueryString["treeid"];

                // Only the first activity row for the treeid is used. Its clientfun, serverfun and
                // showinmyform columns are read below.
                DataSet ds_active = DBHelper.Instance.ExeDataSet(" select * from survery_defineactive where treeid=" + treeid);
                activeid = ds_active.Tables[0].Rows[0]["id"].ToString();

                string clientfun = ds_active.Tables[0].Rows[0]["clientfun"].ToString();
                string serverfun = ds_active.Tables[0].Rows[0]["serverfun"].ToString();
                // isvote becomes false when showinmyform is "1" and true for any other value,
                // including empty.
                isvote = (ds_active.Tables[0].Rows[0]["showinmyform"].ToString() == "1" ? false : true);

                // The literals are filled only on the first request, so ExeCode is not called
                // again on postbacks.
                if (!Page.IsPostBack)
                {
                    lt_clientfun.Text = clientfun;
                    // An empty serverfun skips compilation and leaves the literal empty. Otherwise
                    // the literal shows either the expression's result or the first compile error
                    // text.
                    lt_serverfun.Text = serverfun == "" ? "" : ExeCode(serverfun);
                }
            }





            // Reads the same activity again, this time by id, to get the title, intro and flags.
            SqlDataReader d1 = DBHelper.Instance.ExeDataReader(" select * from survery_defineactive where id=" + activeid);
            // If there is no row, the reader is closed, the submit button is disabled and the form
            // stays empty.
            d1.Read();
            if (!d1.HasRows)
            { d1.Close(); Button1.Enabled = false; return; }
            // The title is shown both in the page label and in the browser title.
            lbl_title.Text = d1["title"].ToString();
            Header.Title = d1["title"].ToString();
            lbl_intro.Text = d1["intro"].ToString();
            DateTime begintime = DateTime.Parse(d1["begintime"].ToString());
            DateTime endtime = DateTime.Parse(d1["endtime"].ToString());
            bool ispublic = (d1["ispublic"].ToString() == "1" ? true : false);
            bool allowmultivote = (d1["allowmultivote"].ToString() == "1" ? true : false);

            d1.Close();



            //-----------------------------
            string sql = @"SELECT  
             distinct  
             id,  col, mustfilled,
            types,  isSingleRow,
            subject , bad,[mid],good,coin FROM       
            survery_subjects  
            where activeid=" + activeid;


            // Row order decides how items are paired into table rows. The query has no ORDER BY,
            // so the order is whatever the database returns.
            DataSet dv = DBHelper.Instance.ExeDataSet(sql);




            // The loop walks the subject rows, with j as the index of the next row and k as the
            // row count. A non-single item consumes its neighbour too, which is why i gets an
            // extra increment. Trace with flags 0,0,1,0. At i=0, rows 0 and 1 share one row. At
            // i=2, row 2 is full width. At i=3 there is no next row, so row 3 gets a padded half
            // row.
            for (int j = 0, k = dv.Tables[0].Rows.Count, i = 0; i < k; i++)//数据项个数 + 多列个数segcount
            {
                // j points at the row after the current one. It is only valid as an index while j
                // is at most k-1.
                j = i + 1;
                DataRow r = dv.Tables[0].Rows[i];
                string types = r["types"].ToString();
                int col = int.Parse(r["col"].ToString());
                string subjects = r["subject"].ToString();
                string id = r["id"].ToString();
                string ctrlid = "ctrl" + id;
                bool mustfilled = (r["mustfilled"].ToString() == "1" ? true : false);

                // DataRow column lookup ignores case, so "IsSingleRow" finds the selected
                // isSingleRow column.
                isSingleRow = (r["IsSingleRow"].ToString() == "1" ? true : false);



                string bad = r["bad"].ToString();
                string mid = r["mid"].ToString();
                string good = r["good"].ToString();
                int coin = int.Parse(r["coin"].ToString());

                // Full-width items carry their rating labels and coin count to AddSingleLine,
                // which GroupOption needs. AddCell takes neither.
                if (isSingleRow == true)
                {

                    AddSingleLine(id, types, subjects, ctrlid, mustfilled, col, bad, mid, good, coin);
                }
                else
                {
                    //不是单独行的情况

                    if (j <= k - 1)//存在下一项
                    {
                        // The current item is not single-row, so the next row decides the layout.
                        // It is either paired with the current item or pushed to its own
                        // full-width row.
                        DataRow r1 = dv.Tables[0].Rows[j];
                        // Both rows have flag "0", so each takes a label cell and an input cell
                        // inside one shared row.
                        if (r1["IsSingleRow"].ToString() == "0")
                        {
                            //当前项与下一项并排输出
                            Literal l2 = new Literal();
                            // AddCell writes only td cells, so the row tags are added around its
                            // two calls here.
                            l2.Text = "<tr> ";
                            content.Controls.Add(l2);
                            AddCell(id, types, subjects, ctrlid, mustfilled, col);


                            // The partner row's values are read straight from the DataRow. It gets
                            // the same "ctrl"+id naming so Button1_Click can find it.
                            AddCell(r1["id"].ToString(), r1["types"].ToString(), r1["subject"].ToString(), "ctrl" + r1["id"].ToString(), (r1["mustfilled"].ToString() == "1" ? true : false), int.Parse(r1["col"].ToString()));





                            Literal l3 = new Literal();
                            l3.Text = "</tr> ";
                            content.Controls.Add(l3);
                        }
                        else
                        {
                            //输出奇数项
                            Literal l2 = new Literal();
                            // The next row is full width. The current item therefore gets a row to
                            // itself, padded to four cells, and the next item follows as its own
                            // line.
                            l2.Text = "<tr> ";
                            content.Controls.Add(l2);
                            AddCell(id, types, subjects, ctrlid, mustfilled, col);

                            Literal l3 = new Literal();
                            // Two empty cells make this half row four cells wide, matching the
                            // label plus colSpan=3 layout of full-width rows.
                            l3.Text = " <td>&nbsp;</td><td>&nbsp;</td></tr> ";
                            content.Controls.Add(l3);

                            //  输出单数单独行
                            AddSingleLine(r1["id"].ToString(), r1["types"].ToString(), r1["subject"].ToString(), "ctrl" + r1["id"].ToString(), (r1["mustfilled"].ToString() == "1" ? true : false), int.Parse(r1["col"].ToString()), r1["bad"].ToString(), r1["mid"].ToString(), r1["good"].ToString(), int.Parse(r1["coin"].ToString()));
                        }

                    }
                    else
                    {
                        // 最后一行 奇数项
                        DataRow r1 = dv.Tables[0].Rows[j - 1];
                        // Because j-1 equals i, r1 is the current row itself. Its flag is already
                        // known not to be "1", so only values other than "0", such as empty, reach
                        // the AddSingleLine branch.
                        if (r1["IsSingleRow"].ToString() == "0")
                        {
                            // The lone last item gets a half row with the same two padding cells
                            // as above.
                            Literal l2 = new Literal();
                            l2.Text = "<tr> ";
                            content.Controls.Add(l2);
                            AddCell(r1["id"].ToString(), r1["types"].ToString(), r1["subject"].ToString(), "ctrl" + r1["id"].ToString(), (r1["mustfilled"].ToString() == "1" ? true : false), int.Parse(r1["col"].ToString()));


                            Literal l3 = new Literal();
                            l3.Text = " <td>&nbsp;</td><td>&nbsp;</td></tr> ";
                            content.Controls.Add(l3);
                        }
                        else//是单数行，但处于最后
                            AddSingleLine(r1["id"].ToString(), r1["types"].ToString(), r1["subject"].ToString(), "ctrl" + r1["id"].ToString(), (r1["mustfilled"].ToString() == "1" ? true : false), int.Parse(r1["col"].ToString()), bad, mid, good, coin);

                    }





                    // Skips the partner row already emitted together with this one. In the
                    // last-row branch it just moves i past k, which ends the loop.
                    i++;
                }



            }




            //-------------------------------------

        }

        //增加一个特殊的行，排满整个tr    
        public void AddSingleLine(string id, string types, string subjects, string ctrlid, bool mustfilled,
            int col, string badword, string midword, string goodword, int coin)
        {

            // Emits one complete table row. The subject label sits in the first cell and the input
            // in a second cell spanning three columns, so the row is as wide as a paired row. The
            // types value picks the control; an unmatched value adds nothing.
            Literal l2;
            TextBox t2;
            RequiredFieldValidator rfv;
            Literal l3;
            Label lb1;
            CheckBoxList cbl1;
            SqlCommand myCommand; SqlConnection conn;
            SqlDataReader myReader;
            ListItem li;
            CustomValidator cov;
            DropDownList ddl1;
            RadioButtonList rbl1;
            SqlDataReader myReader1;
            switch (types)
            {
                case "TextBox":
                case "Date":
                case "MultiTextBox":
                    l2 = new Literal();
                    // subjects is written into the cell as raw HTML, not encoded.
                    l2.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td class=tdValue colSpan=3> ";
                    content.Controls.Add(l2);
                    // The ID "ctrl"+subject id is the key Button1_Click passes to FindControl.
                    // Changing the scheme here means changing it there too.
                    t2 = new TextBox(); t2.ID = ctrlid;
                    // MultiTextBox renders as a multi-line box. Date gets an onclick handler
                    // calling the page's ShowCalendar script. All three types share the
                    // form-control class.
                    if (types == "MultiTextBox")
                    { t2.TextMode = TextBoxMode.MultiLine; t2.CssClass = "form-control"; }
                    else
                        if (types == "Date")
                    { t2.Attributes.Add("onclick", "javascript:ShowCalendar(this)"); t2.CssClass = "form-control"; }
                    else
                        t2.CssClass = "form-control";
                    content.Controls.Add(t2);
                    // Required text items get a validator showing a red "*". Its ID "rfv_"+ctrlid
                    // stays unique because ctrlid is unique per subject.
                    if (mustfilled == true)
                    {
                        rfv = new RequiredFieldValidator(); rfv.ID = "rfv_" + ctrlid;
                        rfv.ControlToValidate = ctrlid; rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic; rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }

                    l3 = new Literal(); l3.Text = "</td></tr> ";
                    content.Controls.Add(l3);
                    break;
                // For Label items the label cell is blank and the subject text is shown in the
                // value cell. Button1_Click later saves that same text as the item's value.
                case "Label":
                    l2 = new Literal();
                    l2.Text = "  <tr > <td class=tdLabel>&nbsp;</td>  <td  class=tdValue  colSpan=3> ";
                    content.Controls.Add(l2);
                    lb1 = new Label();
                    lb1.ID = ctrlid; lb1.Text = subjects; lb1.CssClass = "votelabel";
                    content.Controls.Add(lb1);
                    l3 = new Literal();
                    l3.Text = "</td></tr> ";
                    content.Controls.Add(l3);
                    break;
                case "CheckBoxList":
                    l2 = new Literal();
                    l2.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> ";
                    content.Controls.Add(l2);
                    cbl1 = new System.Web.UI.WebControls.CheckBoxList();
                    // RepeatColumns takes the subject's col value to lay out options horizontally.
                    // The static client ID makes the rendered id exactly ctrlid.
                    cbl1.RepeatColumns = col; cbl1.CssClass = "cbl"; cbl1.RepeatDirection = RepeatDirection.Horizontal; cbl1.ID = ctrlid; cbl1.ClientIDMode = System.Web.UI.ClientIDMode.Static;
                    myCommand = new SqlCommand();
                    conn = new SqlConnection(Helper.GetCon());
                    myCommand.Connection = conn;
                    // Loads this subject's options. Each option's item text becomes both the
                    // ListItem text and, by ListItem's default, its value.
                    myCommand.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    conn.Open(); myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        li = new ListItem(myReader["item"].ToString());
                        cbl1.Items.Add(li);
                    }
                    conn.Close();
                    content.Controls.Add(cbl1);
                    if (mustfilled == true)
                    {
                        // A CustomValidator with no ControlToValidate and no ServerValidate
                        // handler. It reports valid on the server, and the required check for this
                        // list is done by the client function CheckItem.
                        cov = new CustomValidator();
                        cov.ID = "Validator_" + ctrlid; cov.ErrorMessage = "*";
                        cov.Display = ValidatorDisplay.Dynamic;
                        cov.ClientValidationFunction = "CheckItem"; cov.ForeColor = Color.Red;
                        content.Controls.Add(cov);
                    }
                    l3 = new Literal(); l3.Text = "</td></tr> ";
                    content.Controls.Add(l3);

                    break;
                // Drop-down items get no validator even when mustfilled is set. The browser
                // preselects the first option.
                case "DropDownList":
                    l2 = new Literal();
                    l2.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> ";
                    content.Controls.Add(l2);
                    ddl1 = new System.Web.UI.WebControls.DropDownList();
                    ddl1.CssClass = "form-control"; ddl1.ID = ctrlid;
                    myCommand = new SqlCommand();
                    conn = new SqlConnection(Helper.GetCon());
                    myCommand.Connection = conn;
                    myCommand.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    conn.Open(); myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        li = new ListItem(myReader["item"].ToString()); ddl1.Items.Add(li);
                    }
                    conn.Close();
                    content.Controls.Add(ddl1);
                    l3 = new Literal(); l3.Text = "</td></tr> ";
                    content.Controls.Add(l3);
                    break;
                case "RadioButtonList":
                    l2 = new Literal();
                    l2.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue   colSpan=3> ";
                    content.Controls.Add(l2);
                    // RequiredFieldValidator works on a RadioButtonList because it checks the
                    // selected value, so a required question fails until one option is picked.
                    rbl1 = new RadioButtonList();
                    rbl1.ID = ctrlid; rbl1.RepeatColumns = col; rbl1.CssClass = "rbl";
                    rbl1.RepeatDirection = RepeatDirection.Horizontal;
                    myCommand = new SqlCommand();
                    conn = new SqlConnection(Helper.GetCon());
                    myCommand.Connection = conn;
                    myCommand.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    conn.Open(); myReader1 = myCommand.ExecuteReader();
                    while (myReader1.Read())
                    {
                        li = new ListItem(myReader1["item"].ToString());
                        rbl1.Items.Add(li);

                    }
                    conn.Close();
                    content.Controls.Add(rbl1);
                    if (mustfilled == true)
                    {
                        rfv = new RequiredFieldValidator();
                        rfv.ID = "rfv_" + ctrlid;
                        rfv.ControlToValidate = ctrlid; rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic; rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }
                    l3 = new Literal(); l3.Text = "   </td></tr> ";
                    content.Controls.Add(l3);

                    break;
                // The upload link opens SimlpeUploadFile.aspx in a popup, passing ctrlid as cid.
                // The div with id copy_+ctrlid starts hidden.
                case "FileUpload":
                    l2 = new Literal();
                    l2.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue   colSpan=3> ";
                    content.Controls.Add(l2);


                    lb1 = new Label();
                    lb1.ID = ctrlid; lb1.ClientIDMode = System.Web.UI.ClientIDMode.Static;
                    lb1.Text = "<div style='display:none' id=copy_" + ctrlid + "></div><p><a href=# onclick=\"window.open('../SimlpeUploadFile.aspx?t=customlist&cid=" + ctrlid + "','','width=700px,height=350px,left=200px,top=100px');return false;\">上传</a></p>";

                    lb1.CssClass = "upload";
                    content.Controls.Add(lb1);

                    // Button1_Click reads this hidden field's posted value under the key
                    // "hfatta_"+ctrlid. For a required upload, that value must contain an anchor
                    // tag.
                    HiddenField h = new HiddenField();
                    h.ID = "hfatta_" + ctrlid; h.ClientIDMode = System.Web.UI.ClientIDMode.Static;
                    content.Controls.Add(h);

                    l3 = new Literal(); l3.Text = "</td></tr> ";
                    content.Controls.Add(l3);

                    break;
                // The rating grid is plain HTML rather than server controls. Its answers come back
                // only as raw form keys "groupoption"+itemid, which Button1_Click reads through
                // Request.
                case "GroupOption":
                    string v1 = "";
                    string v2 = "";
                    string v3 = "";

                    // mid_int is the middle column. For coin=5 it is 3, so headings are badword at
                    // 1, midword at 3 and goodword at 5. For coin=4 it is 2. For coin=1 only
                    // badword shows, because the j==1 test is checked first.
                    int mid_int = (coin + 1) / 2;


                    // The first two header cells line up with the option-name column and the cell1
                    // spacer column used in each option row.
                    v2 += "<tr>"; v2 += "<th>&nbsp;</th>" + "<th class=head1>&nbsp;</th>";
                    for (int j = 1; j <= coin; j++)
                    {
                        if (j == 1)
                            v2 = v2 + "<th>" + badword + "</th>";
                        else
                            if (j == mid_int)
                                v2 = v2 + "<th>" + midword + "</th>";
                            else
                                if (j == (coin))
                                    v2 = v2 + "<th>" + goodword + "</th>";
                                else
                                    v2 += "<th>&nbsp;</th>";
                    }
                    v2 += "</tr>";


                    // The second header row numbers the rating columns from 1 to coin. With coin 0
                    // no rating columns are produced at all.
                    v3 = "<tr>"; v3 += "<td>&nbsp;</td>" + "<td class=cell1 >&nbsp;</td>";
                    for (int j = 1; j <= coin; j++)
                        v3 += "<td>" + j + "</td>";
                    v3 += "</tr>";

                    v1 = "<table class='table'>" + v2 + v3;


                    myCommand = new SqlCommand();
                    conn = new SqlConnection(Helper.GetCon());
                    myCommand.Connection = conn;
                    myCommand.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    conn.Open(); myReader1 = myCommand.ExecuteReader();
                    string v4 = "";
                    while (myReader1.Read())
                    {
                        v4 = "";
                        // Each option gets one row of coin radio inputs sharing the name
                        // groupoption+itemid. The browser allows one pick per option, and the
                        // posted value is the column number j.
                        v4 = "<tr>"; v4 += "<td>" + myReader1["item"] + "</td>"
                                       + "<td class=cell1>&nbsp;</td>";

                        for (int j = 1; j <= coin; j++)
                            v4 += "<td> <input type=radio value=" + j + "  name=groupoption" + myReader1["itemid"].ToString() + " > </td>";

                        v4 += "</tr>";
                        v1 += v4;

                    }
                    conn.Close();
                    v1 += "</table>";

                    // The grid is wrapped in the same label plus colSpan=3 row as the other
                    // full-width items.
                    l2 = new Literal();
                    l2.Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue   colSpan=3> ";
                    content.Controls.Add(l2);

                    Literal l4 = new Literal();
                    l4.Text = v1; content.Controls.Add(l4);

                    l3 = new Literal(); l3.Text = "   </td></tr> ";
                    content.Controls.Add(l3);


                    break;





            }//end switch
        }

        //在tr中争取组织td.适用于所有项，只排项目和 输入控件2列
        public void AddCell(string id, string types, string subjects, string ctrlid, bool mustfilled, int col)
        {

            // Emits only td cells into a row the caller has opened, normally a label cell plus an
            // input cell, or one colspan=2 cell for Label. There is no GroupOption case, so a
            // GroupOption subject routed here produces no cells.
            Literal l2;
            TextBox t2;
            RequiredFieldValidator rfv;
            Literal l3;
            Label lb1;
            CheckBoxList cbl1;
            SqlCommand myCommand; SqlConnection conn;
            SqlDataReader myReader;
            ListItem li;
            CustomValidator cov;
            DropDownList ddl1;
            RadioButtonList rbl1;
            SqlDataReader myReader1;
            switch (types)
            {
                case "TextBox":
                case "Date":
                case "MultiTextBox":
                    l2 = new Literal();
                    // The input cell uses gwTdInput rather than the full-width tdValue with
                    // colSpan, since two of these cells share one row.
                    l2.Text = "  <td class=tdLabel >" + subjects + "</td>  <td class=gwTdInput> ";
                    content.Controls.Add(l2);
                    t2 = new TextBox();
                    t2.ID = ctrlid;
                    if (types == "MultiTextBox")
                    { t2.TextMode = TextBoxMode.MultiLine; t2.CssClass = "form-control"; }
                    else
                        if (types == "Date")
                    { t2.Attributes.Add("onclick", "javascript:ShowCalendar(this)"); t2.CssClass = "form-control"; }
                    else
                        t2.CssClass = "form-control";
                    // Uses the same ctrlid naming and validator setup as AddSingleLine, so
                    // Button1_Click reads both layouts the same way.
                    content.Controls.Add(t2);
                    if (mustfilled == true)
                    {
                        rfv = new RequiredFieldValidator(); rfv.ID = "rfv_" + ctrlid;
                        rfv.ControlToValidate = ctrlid; rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic; rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }
                    l3 = new Literal(); l3.Text = "</td> ";
                    content.Controls.Add(l3);
                    break;
                case "Label":
                    l2 = new Literal();
                    // A Label item fills both of its half-row cells with colspan=2.
                    l2.Text = "  <td class=gwTdLabel  colspan=2> "; content.Controls.Add(l2);
                    lb1 = new Label();
                    lb1.ID = ctrlid; lb1.Text = subjects; lb1.CssClass = "votelabel";
                    content.Controls.Add(lb1);
                    l3 = new Literal(); l3.Text = "</td> ";
                    content.Controls.Add(l3);
                    break;
                case "CheckBoxList":
                    l2 = new Literal();
                    l2.Text = "  <td class=tdLabel >" + subjects + "</td>  <td  class=tdValue> ";

                    content.Controls.Add(l2);
                    cbl1 = new System.Web.UI.WebControls.CheckBoxList();
                    // The list is set up the same way as in AddSingleLine: the col value sets
                    // repeat columns and the client ID is static.
                    cbl1.RepeatColumns = col; cbl1.CssClass = "cbl"; cbl1.RepeatDirection = RepeatDirection.Horizontal; cbl1.ID = ctrlid; cbl1.ClientIDMode = System.Web.UI.ClientIDMode.Static;
                    myCommand = new SqlCommand();
                    conn = new SqlConnection(Helper.GetCon());
                    myCommand.Connection = conn;
                    // Option rows are matched on both activeid and the subject id, so every list
                    // control opens its own connection.
                    myCommand.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    conn.Open(); myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        li = new ListItem(myReader["item"].ToString());
                        cbl1.Items.Add(li);
                    }
                    conn.Close();
                    content.Controls.Add(cbl1);
                    if (mustfilled == true)
                    {
                        // Same client-only CheckItem validator as the full-width checkbox list.
                        cov = new CustomValidator();
                        cov.ID = "Validator_" + ctrlid; cov.ErrorMessage = "*";
                        cov.Display = ValidatorDisplay.Dynamic;
                        cov.ClientValidationFunction = "CheckItem"; cov.ForeColor = Color.Red;
                        content.Controls.Add(cov);
                    }
                    l3 = new Literal(); l3.Text = "</td> ";
                    content.Controls.Add(l3);


                    break;
                case "DropDownList":
                    l2 = new Literal();
                    // As in AddSingleLine, no required validator is added for drop-downs.
                    l2.Text = "   <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue> ";
                    content.Controls.Add(l2);
                    ddl1 = new System.Web.UI.WebControls.DropDownList();
                    ddl1.CssClass = "form-control"; ddl1.ID = ctrlid;
                    myCommand = new SqlCommand();
                    conn = new SqlConnection(Helper.GetCon());
                    myCommand.Connection = conn;
                    myCommand.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    conn.Open(); myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        li = new ListItem(myReader["item"].ToString()); ddl1.Items.Add(li);
                    }
                    conn.Close();
                    content.Controls.Add(ddl1);
                    l3 = new Literal(); l3.Text = "</td> ";
                    content.Controls.Add(l3);
                    break;
                case "RadioButtonList":
                    l2 = new Literal();
                    l2.Text = " <td class=gwTdLabel >" + subjects + "</td>  <td  class=tdValue> ";
                    content.Controls.Add(l2);

                    rbl1 = new RadioButtonList();
                    // The col value sets how many radio options sit on each line before wrapping.
                    rbl1.ID = ctrlid; rbl1.RepeatColumns = col; rbl1.CssClass = "rbl";
                    rbl1.RepeatDirection = RepeatDirection.Horizontal;
                    myCommand = new SqlCommand();
                    conn = new SqlConnection(Helper.GetCon());
                    myCommand.Connection = conn;
                    myCommand.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + activeid + " and id=" + id;
                    conn.Open(); myReader1 = myCommand.ExecuteReader();
                    while (myReader1.Read())
                    {
                        li = new ListItem(myReader1["item"].ToString());
                        rbl1.Items.Add(li);

                    }
                    conn.Close();
                    content.Controls.Add(rbl1);
                    if (mustfilled == true)
                    {
                        // The required check needs one radio option selected before the page is
                        // valid.
                        rfv = new RequiredFieldValidator();
                        rfv.ID = "rfv_" + ctrlid;
                        rfv.ControlToValidate = ctrlid; rfv.ErrorMessage = "*";
                        rfv.Display = ValidatorDisplay.Dynamic; rfv.ForeColor = Color.Red;
                        content.Controls.Add(rfv);
                    }
                    l3 = new Literal(); l3.Text = "   </td> ";
                    content.Controls.Add(l3);
                    break;
                case "FileUpload":
                    l2 = new Literal();
                    l2.Text = "   <td class=tdLabel>" + subjects + "</td>  <td  class=gwTdInput  > ";

                    content.Controls.Add(l2);


                    // Static client IDs keep the label and hidden field ids equal to ctrlid and
                    // "hfatta_"+ctrlid, the names the upload popup link and Button1_Click use.
                    lb1 = new Label();
                    lb1.ID = ctrlid; lb1.ClientIDMode = System.Web.UI.ClientIDMode.Static;
                    lb1.Text = "<div style='display:none' id=copy_" + ctrlid + "></div><p><a href=# onclick=\"window.open('../SimlpeUploadFile.aspx?t=customlist&cid=" + ctrlid + "','','width=700px,height=350px,left=200px,top=100px');return false;\">上传</a></p>";

                    lb1.CssClass = "upload";
                    content.Controls.Add(lb1);

                    HiddenField h = new HiddenField();
                    h.ID = "hfatta_" + ctrlid; h.ClientIDMode = System.Web.UI.ClientIDMode.Static;
                    content.Controls.Add(h);

                    l3 = new Literal(); l3.Text = "</td> ";
                    content.Controls.Add(l3);

                    break;

            }//end switch
        }
        //保存
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Permission is checked again because a postback can reach this handler without the
            // first-request check in Page_Load.
            if (!PortalHelper.GetPageSecurity().MayReadTree)
            {
                Helper.Result(Page, "无权查看", "../");
                return;
            }
            // IsValid reflects the validators Page_Init created. If any required control or the
            // client-checked list fails server validation, nothing is saved.
            if (!Page.IsValid)
            {
                return;
            }

            string prefix = "";
            int treeidValue;
            // treeid must parse as an integer before it is used in SQL. Otherwise Helper.Result
            // shows a message and the handler stops.
            if (Request.QueryString["treeid"] != null && int.TryParse(Request.QueryString["treeid"], out treeidValue))
            {
                // Besides the activity id, this reads the prefix that starts the order number
                // built at the end.
                DataSet ds_active = DBHelper.Instance.ExeDataSet(" select id , prefix from survery_defineactive where treeid=" + treeidValue);
                activeid = ds_active.Tables[0].Rows[0]["id"].ToString();
                prefix = ds_active.Tables[0].Rows[0]["prefix"].ToString();
            }

            else
            {
                Helper.Result(this, "系统找不到URL传递的treeid参数");
                return;
            }



            // Maps "ctrl"+subject id to the answer text. The insert below looks up only the keys
            // ctrl1 to ctrl30.
            Hashtable hashtable1 = new Hashtable();





            // Lists the same subjects Page_Init rendered, so each FindControl below should hit a
            // control rebuilt during Page_Init.
            string sql = @"SELECT  
             distinct  
             id,  
            types,  
            subject FROM       
            survery_subjects  
            where activeid=" + activeid;


            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            foreach (DataRow r in ds.Tables[0].Rows)
            {
                string types = r["types"].ToString();
                string subjects = r["subject"].ToString();
                string id = r["id"].ToString();
                string ctrlid = "ctrl" + id;
                string getcontrol = ctrlid;
                string itemvalue = "";
                switch (types)
                {
                    case "TextBox":
                    case "Date":
                    case "MultiTextBox":
                        // The cast relies on Page_Init having built a TextBox with this ID for
                        // this subject type.
                        TextBox t1 = (TextBox)content.FindControl(ctrlid);

                        itemvalue = t1.Text;
                        break;
                    case "Label":
                        Label lb1 = (Label)content.FindControl(ctrlid);
                        itemvalue = lb1.Text;
                        break;
                    case "CheckBoxList":
                        CheckBoxList cbl1 = (CheckBoxList)content.FindControl(ctrlid);
                        // The text for a checkbox list comes from Helper.GetCheckBoxListText.
                        itemvalue = Helper.GetCheckBoxListText(cbl1);
                        break;
                    case "DropDownList":
                        DropDownList ddl1 = (DropDownList)content.FindControl(ctrlid);

                        // At most one item is selected in a drop-down, so this yields that item's
                        // text, or "" if none.
                        foreach (ListItem li in ddl1.Items)
                        {
                            if (li.Selected)
                            {
                                itemvalue += (li.Text);
                            }
                        }
                        break;
                    case "RadioButtonList":
                        RadioButtonList rbl1 = (RadioButtonList)content.FindControl(ctrlid);
                        // At most one radio item can be selected, so the value is its text, or ""
                        // when nothing is chosen.
                        foreach (ListItem li in rbl1.Items)
                        {
                            if (li.Selected)
                            {
                                itemvalue += (li.Text);
                            }
                        }
                        break;
                    case "FileUpload":
                        // The attachment value comes from the hidden field's posted value.
                        // mustfilled is fetched separately because the subject query above does
                        // not select it.
                        itemvalue = Request["hfatta_" + ctrlid];
                        DataSet dv = DBHelper.Instance.ExeDataSet(" SELECT mustfilled, subject  FROM survery_subjects where id=" + id + " and activeid=" + activeid);
                        string mustfilled = dv.Tables[0].Rows[0]["mustfilled"].ToString();
                        string subject = dv.Tables[0].Rows[0]["subject"].ToString();
                        if (mustfilled == "1")
                        {
                            // A required attachment counts as present when the value contains
                            // "<a", in any letter case. An empty value fails and stops the save
                            // with a message.
                            if (!itemvalue.ToLower().Contains("<a"))
                            {
                                Helper.Result(this, subject + "必须上传附件");
                                return;
                            }
                        }


                        break;
                    case "GroupOption":
                        string t2 = "";
                        // Every option row of the grid must have a rating picked, or the save
                        // stops at the first unanswered one. Picks are joined with ";", so ratings
                        // 4 then 2 give "4;2;".
                        DataSet dv2 = DBHelper.Instance.ExeDataSet(" SELECT itemid, item FROM survery_options where id=" + id + " and activeid=" + activeid);
                        foreach (DataRow r1 in dv2.Tables[0].Rows)
                        {
                            string op = Request["groupoption" + r1["itemid"]];
                            if (string.IsNullOrEmpty(op) == true)
                            {
                                Helper.Result(this, r1["item"].ToString() + " 必须选择");
                                return;
                            }
                            t2 += op + ";";


                        }
                        itemvalue = t2;
                        break;
                }//end switch
                // Hashtable.Add throws if the same key is added twice, so each subject id must
                // appear only once in the list.
                hashtable1.Add(getcontrol, itemvalue);
            }


            SqlCommand myCommand = new SqlCommand();
            SqlConnection conn = new SqlConnection(Helper.GetCon());
            myCommand.Connection = conn;

            // The subject id picks the column directly: subject 7 lands in ctrl7. A subject id
            // above 30 has no column and is not stored.
            myCommand.CommandText = @"insert into survery_lists(treeid,uid,activeid,username,dept,email,mobile,ctrl1,ctrl2,ctrl3,ctrl4,ctrl5,ctrl6,ctrl7,ctrl8,ctrl9,ctrl10,ctrl11,ctrl12,ctrl13,ctrl14,ctrl15,ctrl16,ctrl17,ctrl18,ctrl19,ctrl20,ctrl21,ctrl22,ctrl23,ctrl24,ctrl25,ctrl26,ctrl27,ctrl28,ctrl29,ctrl30) values(@treeid,@uid,@activeid,@username,@dept,@email,@mobile,@ctrl1,@ctrl2,@ctrl3,@ctrl4,@ctrl5,@ctrl6,@ctrl7,@ctrl8,@ctrl9,@ctrl10,@ctrl11,@ctrl12,@ctrl13,@ctrl14,@ctrl15,@ctrl16,@ctrl17,@ctrl18,@ctrl19,@ctrl20,@ctrl21,@ctrl22,@ctrl23,@ctrl24,@ctrl25,@ctrl26,@ctrl27,@ctrl28,@ctrl29,@ctrl30)";
            // Parameter names are given without the @ prefix, and SqlClient matches them to the @
            // names in the SQL text.
            myCommand.Parameters.AddWithValue("activeid", int.Parse(activeid));
            // treeid is the field Page_Init set from the query string. The applicant fields come
            // from the boxes Page_Load prefilled or the user edited.
            myCommand.Parameters.AddWithValue("treeid", treeid); myCommand.Parameters.AddWithValue("username", truename.Text);
            myCommand.Parameters.AddWithValue("dept", dept.Text);
            myCommand.Parameters.AddWithValue("email", email.Text);
            myCommand.Parameters.AddWithValue("mobile", mobile.Text);
            myCommand.Parameters.AddWithValue("uid", UserHelper.GetUserId);

            bool checkitem = false;
            // For each column number from 1 to 30, the hashtable is searched for a matching key.
            // Every @ctrlN in the SQL text needs a parameter, so missing ones get an empty string
            // below.
            for (int i = 1; i < 31; i++)//这是处理表单中动态的项,由于只有30条数据项,所以只循环30次
            {
                checkitem = false;
                foreach (DictionaryEntry d in hashtable1)
                {
                    if (d.Key.ToString() == "ctrl" + i)
                    {
                        myCommand.Parameters.AddWithValue(d.Key.ToString(), d.Value.ToString());
                        checkitem = true;
                        break;
                    }

                }
                //找不到，加入空白
                if (checkitem == false)
                {
                    // An unmatched column still needs its parameter, so it is bound to an empty
                    // string.
                    myCommand.Parameters.AddWithValue("ctrl" + i, "");
                }
            }

            conn.Open();
            // SCOPE_IDENTITY in the same batch returns the id of the row just inserted, and
            // ExecuteScalar hands it back as newid.
            myCommand.CommandText += "   ; select SCOPE_IDENTITY() ";
            object newid = myCommand.ExecuteScalar();
            conn.Close();
            // The submit button is disabled after a successful insert.
            Button1.Enabled = false;


            // OrderNo 的的生成

            object todayCount = DBHelper.Instance.ExeScalar(" SELECT  COUNT(*)  FROM  [survery_lists] where   DateDiff(dd,createdate,getdate())=0 ");
            // todayCount counts survery_lists rows whose createdate falls on today's date, and
            // dayno is that count plus one.
            int dayno = int.Parse(todayCount.ToString());
            string orderno = "";
            dayno++;
            // Pads to three digits: 7 becomes "007" and 42 becomes "042". From 100 upward the
            // number is used as is, so 1234 stays "1234".
            if (dayno < 10)
                orderno = "00" + dayno.ToString();
            else
                if (dayno >= 10 && dayno < 100)
                orderno = "0" + dayno.ToString();
            else
                orderno = dayno.ToString();

            // Reuses the connection closed above, which is why it is opened again before running.
            SqlCommand orderCommand = new SqlCommand("update survery_lists set  orderno=@orderno where id=@id", conn);
            // The order number is the prefix, then today as eight yyyyMMdd digits, then the padded
            // count. For example, prefix "SQ" with dayno 7 gives "SQ", the eight date digits, then
            // "007".
            orderCommand.Parameters.AddWithValue("orderno", prefix + DateTime.Today.ToString("yyyyMMdd") + orderno);
            orderCommand.Parameters.AddWithValue("id", newid);
            conn.Open();
            orderCommand.ExecuteNonQuery();
            conn.Close();


            // After a success alert the browser is sent to the print page, carrying the new row
            // id, treeid and activeid.
            Page.RegisterClientScriptBlock("close", "<script>alert('操作成功');  window.location='appform_print.aspx?id=" + newid + "&treeid=" + treeid + "&activeid=" + activeid + "'; </script>");


        }

        #region
        /// <summary>
        /// A static cache shared by all requests, keyed by the full wrapped source text. A given
        /// serverfun compiles once per application domain, and results with errors are cached too.
        /// </summary>
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, CompilerResults> compiledCodes = new System.Collections.Concurrent.ConcurrentDictionary<string, CompilerResults>();

        /// <summary>
        /// Wraps code as the body of "return ...;" in a string method, so code must be a C#
        /// expression of type string, such as "DateTime.Now.ToString()". It compiles that in memory
        /// and calls it through reflection. It returns the expression's result, or the first
        /// compile error text.
        /// </summary>
        public string ExeCode(string code)
        {
            string getCode = code;

            // The expression is inserted right after "return", and the template adds the closing
            // semicolon and braces.
            getCode = @"
          using System; 
using System.Collections.Generic; 
 
using System.Web;  
using System.Data; 
using System.Data.SqlClient;  
            namespace MyNamespace {
            public class MyClass {


            public string DynamicCode() {
            return  " + getCode + ";}   }    }";

            //提供一种创建CSharp代码生成器和编译器的实例的方法
            ICodeCompiler icc = new CSharpCodeProvider().CreateCompiler();

            //设置编译参数
            CompilerParameters objCompilerParameters = new CompilerParameters();
            // Compiled expressions can only use these framework assemblies and the site's own
            // Portal.dll from bin.
            objCompilerParameters.ReferencedAssemblies.Add("System.dll");
            objCompilerParameters.ReferencedAssemblies.Add("System.Web.dll");
            objCompilerParameters.ReferencedAssemblies.Add("System.Data.dll");
            objCompilerParameters.ReferencedAssemblies.Add(Server.MapPath("~/bin/Portal.dll"));
            objCompilerParameters.GenerateInMemory = true;
            //开始编译，同一段代码只编译一次
            CompilerResults cr = compiledCodes.GetOrAdd(getCode, source => icc.CompileAssemblyFromSource(objCompilerParameters, source));

            // On a compile error the first error's text is returned and shown in the page in place
            // of a value.
            if (cr.Errors.HasErrors) { return cr.Errors[0].ErrorText; }

            //通过反射，调用MyClass的实例
            Assembly objAssembly = cr.CompiledAssembly;
            // Creates the wrapper class by the fixed name from the template above.
            object objHellowWorld = objAssembly.CreateInstance("MyNamespace.MyClass");

            // Calls DynamicCode on that instance and converts its return value to string.
            return objHellowWorld.GetType().InvokeMember("DynamicCode", BindingFlags.InvokeMethod, null, objHellowWorld, null).ToString();




        }
        #endregion

    }




}
