/*
 * Builds a page that shows one stored survey entry inside the survey's own layout. Page_Init finds
 * the survey by treeid or activeid, reads its subjects from survery_subjects and lays them out as
 * table markup in the content panel. Half-width subjects are paired through AddCell and full-width
 * ones go through AddSingleLine. It then loads the entry named by the id query value from
 * survery_lists and copies its ctrlN columns into the controls with matching ids. For GroupOption
 * grids it emits a client script that checks the stored radios. Control ids are "ctrl" plus the
 * subject id, which links the layout to the entry columns.
 */
namespace Portal.Portal
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class appform_print : Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected Label lbl_title;
        protected Label lbl_expiredate;
        protected Panel pnl_intro;
        protected Label lbl_intro;
        protected Label lbl_orderno;
        protected Label lbl_id;
        protected Label lbl_dt;
        protected Label truename;
        protected Label dept;
        protected Label mobile;
        protected Label email;
        protected Panel content;
        /// <summary>
        /// Survey key used by every survery_options and survery_subjects query. It stays "0" unless
        /// Page_Init replaces it from a treeid lookup.
        /// </summary>
        public string activeid = "0";
        public int module = 0;
        /// <summary>
        /// Set only from the treeid query value, after int.Parse normalizes it; for example " 07"
        /// becomes "7".
        /// </summary>
        public string treeid = "0";

        /// <summary>
        /// Emits one label/value pair of cells with no &lt;tr&gt;, so Page_Init can put two
        /// subjects in one row. id selects the survery_options rows, ctrlid becomes the server
        /// control ID, and col sets RepeatColumns for the list types. A type not matched below adds
        /// nothing.
        /// </summary>
        public void AddCell(string id, string types, string subjects, string ctrlid, bool mustfilled, int col)
        {
            switch (types)
            {
                // A Label subject fills both cells of its half row (colspan=2) and shows the
                // subject text itself.
                case "Label":
                {
                    Literal ltItem = new Literal {
                        Text = "  <td class=gwTdLabel  colspan=2> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label label = new Label {
                        ID = ctrlid,
                        Text = subjects,
                        CssClass = "votelabel"
                    };
                    this.content.Controls.Add(label);
                    ltItem = new Literal {
                        Text = "</td> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                // Text-like subjects are shown as an empty Label named ctrlid. Page_Init later
                // fills it from the entry column of the same name.
                case "TextBox":
                case "Date":
                case "MultiTextBox":
                {
                    Literal ltItem = new Literal {
                        Text = "  <td class=tdLabel >" + subjects + "</td>  <td class=gwTdInput> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label label = new Label {
                        ID = ctrlid
                    };
                    this.content.Controls.Add(label);
                    ltItem = new Literal {
                        Text = "</td> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                // Same as the text cases, except that the label starts with the subject text. The
                // text stays unless Page_Init assigns a stored value.
                case "FileUpload":
                {
                    Literal ltItem = new Literal {
                        Text = "  <td class=tdLabel >" + subjects + "</td>  <td class=gwTdInput> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label label = new Label {
                        ID = ctrlid,
                        Text = subjects
                    };
                    this.content.Controls.Add(label);
                    ltItem = new Literal {
                        Text = "</td> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "CheckBoxList":
                {
                    Literal ltItem = new Literal {
                        Text = "  <td class=tdLabel >" + subjects + "</td>  <td  class=tdValue> "
                    };
                    this.content.Controls.Add(ltItem);
                    // Static client ID mode makes ClientID equal ctrlid, so the ClientID
                    // comparison in Page_Init passes for this list.
                    CheckBoxList checkBoxList = new CheckBoxList {
                        RepeatColumns = col,
                        CssClass = "votecheckboxlist",
                        RepeatDirection = RepeatDirection.Horizontal,
                        ID = ctrlid,
                        ClientIDMode = ClientIDMode.Static
                    };
                    // Each list loads its options over its own connection, which is opened here
                    // and closed after reading. The item column becomes the ListItem text and
                    // default value, so Page_Init matches answers by text.
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                    command.Connection = connection;
                    command.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + this.activeid + " and id=" + id;
                    connection.Open();
                    System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        ListItem li = new ListItem(reader["item"].ToString());
                        checkBoxList.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(checkBoxList);
                    // A required check list gets a CustomValidator that relies on the client
                    // function CheckItem and sets no ControlToValidate.
                    if (mustfilled)
                    {
                        CustomValidator validator = new CustomValidator {
                            ID = "Validator_" + ctrlid,
                            ErrorMessage = "*",
                            Display = ValidatorDisplay.Dynamic,
                            ClientValidationFunction = "CheckItem",
                            ForeColor = Color.Red
                        };
                        this.content.Controls.Add(validator);
                    }
                    ltItem = new Literal {
                        Text = "</td> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                // Drop-down lists get no validator even when mustfilled is set.
                case "DropDownList":
                {
                    Literal ltItem = new Literal {
                        Text = "   <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue> "
                    };
                    this.content.Controls.Add(ltItem);
                    DropDownList dropDownList = new DropDownList {
                        CssClass = "votedowndownlist",
                        ID = ctrlid
                    };
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                    command.Connection = connection;
                    command.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + this.activeid + " and id=" + id;
                    connection.Open();
                    System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        ListItem li = new ListItem(reader["item"].ToString());
                        dropDownList.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(dropDownList);
                    ltItem = new Literal {
                        Text = "</td> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "RadioButtonList":
                {
                    Literal ltItem = new Literal {
                        Text = " <td class=gwTdLabel >" + subjects + "</td>  <td  class=tdValue> "
                    };
                    this.content.Controls.Add(ltItem);
                    RadioButtonList radioButtonList = new RadioButtonList {
                        ID = ctrlid,
                        RepeatColumns = col,
                        CssClass = "voteradiobuttonlist",
                        RepeatDirection = RepeatDirection.Horizontal
                    };
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                    command.Connection = connection;
                    command.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + this.activeid + " and id=" + id;
                    connection.Open();
                    System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        ListItem li = new ListItem(reader["item"].ToString());
                        radioButtonList.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(radioButtonList);
                    // Required radio lists get a RequiredFieldValidator bound to the list by its
                    // ID, ctrlid.
                    if (mustfilled)
                    {
                        RequiredFieldValidator validator = new RequiredFieldValidator {
                            ID = "rfv_" + ctrlid,
                            ControlToValidate = ctrlid,
                            ErrorMessage = "*",
                            Display = ValidatorDisplay.Dynamic,
                            ForeColor = Color.Red
                        };
                        this.content.Controls.Add(validator);
                    }
                    ltItem = new Literal {
                        Text = "   </td> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }
            }
        }

        /// <summary>
        /// Emits a whole table row: a label cell plus a value cell with colSpan=3, so it spans the
        /// width of two AddCell pairs. badword, midword, goodword and coin are read only by the
        /// GroupOption case. The list cases here add no validators, whatever mustfilled says.
        /// </summary>
        public void AddSingleLine(string id, string types, string subjects, string ctrlid, bool mustfilled, int col, string badword, string midword, string goodword, int coin)
        {
            switch (types)
            {
                // For Label subjects the left cell is blank and the subject text fills the wide
                // cell.
                case "Label":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr > <td class=tdLabel>&nbsp;</td>  <td  class=tdValue  colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label label = new Label {
                        ID = ctrlid,
                        Text = subjects,
                        CssClass = "votelabel"
                    };
                    this.content.Controls.Add(label);
                    ltItem = new Literal {
                        Text = "</td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "TextBox":
                case "Date":
                case "MultiTextBox":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td class=tdValue colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label label = new Label {
                        ID = ctrlid
                    };
                    this.content.Controls.Add(label);
                    ltItem = new Literal {
                        Text = "</td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                // Unlike AddCell, this method starts the file label with no text.
                case "FileUpload":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr > <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label label = new Label {
                        ID = ctrlid
                    };
                    this.content.Controls.Add(label);
                    ltItem = new Literal {
                        Text = "</td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                // Options load as in AddCell: one connection per list, with the item text as the
                // ListItem text.
                case "CheckBoxList":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    CheckBoxList checkBoxList = new CheckBoxList {
                        RepeatColumns = col,
                        CssClass = "votecheckboxlist",
                        RepeatDirection = RepeatDirection.Horizontal,
                        ID = ctrlid,
                        ClientIDMode = ClientIDMode.Static
                    };
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                    command.Connection = connection;
                    command.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + this.activeid + " and id=" + id;
                    connection.Open();
                    System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        ListItem li = new ListItem(reader["item"].ToString());
                        checkBoxList.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(checkBoxList);
                    ltItem = new Literal {
                        Text = "</td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "DropDownList":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    DropDownList dropDownList = new DropDownList {
                        CssClass = "votedowndownlist",
                        ID = ctrlid
                    };
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                    command.Connection = connection;
                    command.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + this.activeid + " and id=" + id;
                    connection.Open();
                    System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        ListItem li = new ListItem(reader["item"].ToString());
                        dropDownList.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(dropDownList);
                    ltItem = new Literal {
                        Text = "</td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "RadioButtonList":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue   colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    RadioButtonList radioButtonList = new RadioButtonList {
                        ID = ctrlid,
                        RepeatColumns = col,
                        CssClass = "voteradiobuttonlist",
                        RepeatDirection = RepeatDirection.Horizontal
                    };
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                    command.Connection = connection;
                    command.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + this.activeid + " and id=" + id;
                    connection.Open();
                    System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        ListItem li = new ListItem(reader["item"].ToString());
                        radioButtonList.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(radioButtonList);
                    ltItem = new Literal {
                        Text = "   </td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                // Builds a rating grid as raw HTML rather than server controls, so FindControl in
                // Page_Init never finds it. Its answers are restored by the startup script
                // instead.
                case "GroupOption":
                {
                    string table = "";
                    string trHtml = "";
                    string thead = "";
                    string trText = "";
                    // Point column that gets midword: coin 5 gives 3, coin 4 gives 2.
                    int half = (coin + 1) / 2;
                    thead = thead + "<tr>";
                    thead = thead + "<th>&nbsp;</th>";
                    thead = thead + "<th class=head1>&nbsp;</th>";
                    // Header row: two blank cells, then one cell per point from 1 to coin. The
                    // checks run first, middle, last, so when they coincide the earlier one wins.
                    // With coin 1 only badword shows; with coin 2, half is 1 and midword is never
                    // shown. A coin of 0 or less adds no point columns.
                    for (int i = 1; i <= coin; i++)
                    {
                        if (i == 1)
                        {
                            thead = thead + "<th>" + badword + "</th>";
                            continue;
                        }
                        if (i == half)
                        {
                            thead = thead + "<th>" + midword + "</th>";
                            continue;
                        }
                        if (i == coin)
                        {
                            thead = thead + "<th>" + goodword + "</th>";
                            continue;
                        }
                        thead = thead + "<th>&nbsp;</th>";
                    }
                    thead = thead + "</tr>";
                    // The second row numbers the points 1 to coin under the header.
                    trText = "<tr>";
                    trText = trText + "<td>&nbsp;</td>";
                    trText = trText + "<td class=cell1 >&nbsp;</td>";
                    for (int i = 1; i <= coin; i++)
                    {
                        trText = trText + "<td>" + i + "</td>";
                    }
                    trText = trText + "</tr>";
                    table = "<table class='grouption'>" + thead + trText;
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                    command.Connection = connection;
                    // Each option of this subject becomes one grid row.
                    command.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + this.activeid + " and id=" + id;
                    connection.Open();
                    System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        trHtml = "";
                        trHtml = "<tr>";
                        trHtml = trHtml + "<td>" + reader["item"] + "</td>";
                        trHtml = trHtml + "<td class=cell1>&nbsp;</td>";
                        for (int i = 1; i <= coin; i++)
                        {
                            // Radios share the name groupoption plus the option's itemid, so each
                            // option row is its own group of coin choices valued 1 to coin. The
                            // Page_Init script selects by that name and value.
                            trHtml = trHtml + "<td> <input type=radio value=" + i + "  name=groupoption" + reader["itemid"].ToString() + " > </td>";
                        }
                        trHtml = trHtml + "</tr>";
                        table = table + trHtml;
                    }
                    connection.Close();
                    table = table + "</table>";
                    // The grid is wrapped in the same label plus wide-cell row as the other
                    // full-width types.
                    Literal literal = new Literal {
                        Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue   colSpan=3> "
                    };
                    this.content.Controls.Add(literal);
                    Literal tableLiteral = new Literal {
                        Text = table
                    };
                    this.content.Controls.Add(tableLiteral);
                    literal = new Literal {
                        Text = "   </td></tr> "
                    };
                    this.content.Controls.Add(literal);
                    break;
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// All layout and data loading happen in Init, which runs before Load, so the dynamic
        /// controls exist early in the page lifecycle. Several inputs throw instead of falling
        /// back: a non-numeric or missing treeid or id, a treeid with no survey, or an id with no
        /// survery_lists row.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            bool isSingleRow = false;
            // Without treeid, activeid keeps its default "0".
            if (base.Request.QueryString["treeid"] != null)
            {
                this.treeid = int.Parse(base.Request.QueryString["treeid"]).ToString();
                DataSet activeData = DBHelper.Instance.ExeDataSet(" select * from survery_defineactive where treeid=" + this.treeid);
                // Only the first matching survey's id is used.
                this.activeid = activeData.Tables[0].Rows[0]["id"].ToString();
                activeData.Tables[0].Rows[0]["clientfun"].ToString();
                activeData.Tables[0].Rows[0]["serverfun"].ToString();
            }
            // Read moves to the first row before HasRows is checked, so the field reads below come
            // from that row.
            System.Data.SqlClient.SqlDataReader activeReader = DBHelper.Instance.ExeDataReader(" select * from survery_defineactive where id=" + this.activeid);
            activeReader.Read();
            // With no such survey, the reader is closed and the content panel stays empty.
            if (!activeReader.HasRows)
            {
                activeReader.Close();
            }
            else
            {
                this.lbl_title.Text = activeReader["title"].ToString();
                this.Header.Title = activeReader["title"].ToString();
                this.lbl_intro.Text = activeReader["intro"].ToString();
                DateTime.Parse(activeReader["begintime"].ToString());
                DateTime.Parse(activeReader["endtime"].ToString());
                bool isPublic = activeReader["ispublic"].ToString() == "1";
                bool allowMultiVote = activeReader["allowmultivote"].ToString() == "1";
                activeReader.Close();
                // One row per subject of this survey. The order of the returned rows is the order
                // in which subjects are laid out.
                string cmdText = "SELECT  \r\n             distinct  \r\n             id,  col, mustfilled,\r\n            types,  isSingleRow,\r\n            subject , bad,[mid],good,coin FROM       \r\n            survery_subjects  \r\n            where activeid=" + this.activeid;
                DataSet subjectData = DBHelper.Instance.ExeDataSet(cmdText);
                int nextIndex = 0;
                int count = subjectData.Tables[0].Rows.Count;
                // Groups subjects into table rows: single-row subjects take a full row and the
                // others pair up two per row. When a partner is drawn, the extra i++ at the end of
                // the else branch skips it. Example with IsSingleRow flags 0,0,1,0: rows 0 and 1
                // share a row, row 2 gets a full row, and row 3 is padded with two blank cells.
                for (int i = 0; i < count; i++)
                {
                    nextIndex = i + 1;
                    DataRow row = subjectData.Tables[0].Rows[i];
                    string types = row["types"].ToString();
                    int col = int.Parse(row["col"].ToString());
                    string subjects = row["subject"].ToString();
                    string id = row["id"].ToString();
                    string ctrlid = "ctrl" + id;
                    bool mustfilled = row["mustfilled"].ToString() == "1";
                    // Only the exact text "1" counts as single-row; an empty or any other value
                    // falls to the pairing branch.
                    isSingleRow = row["IsSingleRow"].ToString() == "1";
                    string badword = row["bad"].ToString();
                    string midword = row["mid"].ToString();
                    string goodword = row["good"].ToString();
                    // int.Parse throws if col or coin is empty, so every subject needs both
                    // values, even one that is not a grid.
                    int coin = int.Parse(row["coin"].ToString());
                    if (isSingleRow)
                    {
                        this.AddSingleLine(id, types, subjects, ctrlid, mustfilled, col, badword, midword, goodword, coin);
                    }
                    else
                    {
                        // A following subject exists to pair with.
                        if (nextIndex <= (count - 1))
                        {
                            DataRow nextRow = subjectData.Tables[0].Rows[nextIndex];
                            // Both subjects are half-width, so they share one <tr>.
                            if (nextRow["IsSingleRow"].ToString() == "0")
                            {
                                Literal literal = new Literal {
                                    Text = "<tr> "
                                };
                                this.content.Controls.Add(literal);
                                this.AddCell(id, types, subjects, ctrlid, mustfilled, col);
                                this.AddCell(nextRow["id"].ToString(), nextRow["types"].ToString(), nextRow["subject"].ToString(), "ctrl" + nextRow["id"].ToString(), nextRow["mustfilled"].ToString() == "1", int.Parse(nextRow["col"].ToString()));
                                literal = new Literal {
                                    Text = "</tr> "
                                };
                                this.content.Controls.Add(literal);
                            }
                            else
                            {
                                // The next flag is not "0", so it is "1" or some other value. The
                                // current subject gets a row padded with two blank cells, then the
                                // next is drawn full width with its own grid words and coin.
                                Literal literal = new Literal {
                                    Text = "<tr> "
                                };
                                this.content.Controls.Add(literal);
                                this.AddCell(id, types, subjects, ctrlid, mustfilled, col);
                                literal = new Literal {
                                    Text = " <td>&nbsp;</td><td>&nbsp;</td></tr> "
                                };
                                this.content.Controls.Add(literal);
                                this.AddSingleLine(nextRow["id"].ToString(), nextRow["types"].ToString(), nextRow["subject"].ToString(), "ctrl" + nextRow["id"].ToString(), nextRow["mustfilled"].ToString() == "1", int.Parse(nextRow["col"].ToString()), nextRow["bad"].ToString(), nextRow["mid"].ToString(), nextRow["good"].ToString(), int.Parse(nextRow["coin"].ToString()));
                            }
                        }
                        else if (nextIndex == count)
                        {
                            // The last subject has no partner, so lastRow is the current row
                            // itself.
                            DataRow lastRow = subjectData.Tables[0].Rows[nextIndex - 1];
                            // A "0" flag gets a half row padded with two blank cells.
                            if (lastRow["IsSingleRow"].ToString() == "0")
                            {
                                Literal literal = new Literal {
                                    Text = "<tr> "
                                };
                                this.content.Controls.Add(literal);
                                this.AddCell(lastRow["id"].ToString(), lastRow["types"].ToString(), lastRow["subject"].ToString(), "ctrl" + lastRow["id"].ToString(), lastRow["mustfilled"].ToString() == "1", int.Parse(lastRow["col"].ToString()));
                                literal = new Literal {
                                    Text = " <td>&nbsp;</td><td>&nbsp;</td></tr> "
                                };
                                this.content.Controls.Add(literal);
                            }
                            else
                            {
                                // Reached only when the flag is neither "1" nor "0". The row is
                                // then drawn full width with its own grid values.
                                this.AddSingleLine(lastRow["id"].ToString(), lastRow["types"].ToString(), lastRow["subject"].ToString(), "ctrl" + lastRow["id"].ToString(), lastRow["mustfilled"].ToString() == "1", int.Parse(lastRow["col"].ToString()), badword, midword, goodword, coin);
                            }
                        }
                        // Skips the partner already drawn; on the last row it just ends the loop.
                        i++;
                    }
                }
                // Loads the entry named by the id query value. int.Parse keeps the value numeric,
                // and Rows[0] throws if no entry exists.
                DataSet listData = DBHelper.Instance.ExeDataSet("select * from dbo.survery_lists where id=" + int.Parse(this.Request.QueryString["id"]));
                DataRow entry = listData.Tables[0].Rows[0];
                // A Label renders its Text as HTML, so these four fields are encoded to show
                // literally. orderno, id and createdate are assigned as stored.
                this.truename.Text = System.Web.HttpUtility.HtmlEncode(entry["username"].ToString());
                this.dept.Text = System.Web.HttpUtility.HtmlEncode(entry["dept"].ToString());
                this.mobile.Text = System.Web.HttpUtility.HtmlEncode(entry["mobile"].ToString());
                this.email.Text = System.Web.HttpUtility.HtmlEncode(entry["email"].ToString());
                this.lbl_orderno.Text = entry["orderno"].ToString();
                this.lbl_id.Text = entry["id"].ToString();
                this.lbl_dt.Text = entry["createdate"].ToString();
                // Fills answers only for controls ctrl1 to ctrl30, each from the entry column of
                // the same name. Subjects with ids outside 1 to 30 stay unfilled.
                for (int i = 1; i < 31; i++)
                {
                    // ids with no matching control in content are skipped.
                    System.Web.UI.Control control = this.content.FindControl("ctrl" + i);
                    if (control == null)
                    {
                        continue;
                    }
                    // A control whose ClientID differs from its plain id is skipped. Check lists
                    // always pass because their client id mode is Static.
                    if (control.ClientID == ("ctrl" + i))
                    {
                        // The Label branch has no try, so a missing ctrlN column in survery_lists
                        // throws here.
                        if (control is Label)
                        {
                            ((Label) control).Text = entry["ctrl" + i].ToString();
                        }
                        else if (control is TextBox)
                        {
                            ((TextBox) control).Text = entry["ctrl" + i].ToString();
                        }
                        else if (control is DropDownList)
                        {
                            // FindByText returns null when no option has the stored text. The
                            // empty catch swallows the resulting exception and leaves nothing
                            // selected.
                            try
                            {
                                DropDownList dropDownList = (DropDownList) control;
                                dropDownList.Items.FindByText(entry["ctrl" + i].ToString()).Selected = true;
                            }
                            catch
                            {
                            }
                        }
                        else if (control is RadioButtonList)
                        {
                            try
                            {
                                RadioButtonList radioButtonList = (RadioButtonList) control;
                                radioButtonList.Items.FindByText(entry["ctrl" + i].ToString()).Selected = true;
                            }
                            catch
                            {
                            }
                        }
                        else if (control is CheckBoxList)
                        {
                            try
                            {
                                CheckBoxList checkBoxList = (CheckBoxList) control;
                                // The stored text is handed to Helper.SetCheckBoxListText together
                                // with the list, and any exception is ignored.
                                Helper.SetCheckBoxListText(entry["ctrl" + i].ToString(), checkBoxList);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                // Grid answers get a separate pass only when the survey has at least one
                // GroupOption subject.
                if (int.Parse(DBHelper.Instance.ExeScalar(" select count(*) from survery_subjects where activeid=" + this.activeid + " and types='GroupOption'").ToString()) > 0)
                {
                    // Gets the itemid of each option of this survey's GroupOption subjects; these
                    // ids name the radio groups built in AddSingleLine.
                    string itemsSql = "\r\n\r\n  \r\n  select  itemid  from dbo.survery_options where activeid=" + this.activeid + " and id in\r\n  ( \r\n  SELECT  id\r\n  FROM   [survery_subjects] where activeid=" + this.activeid + " and types='GroupOption'\r\n  )\r\n\r\n";
                    DataSet groupItems = DBHelper.Instance.ExeDataSet(itemsSql);
                    string subjectsSql = "\r\n\r\n   SELECT  id\r\n  FROM  [survery_subjects] where activeid=" + this.activeid + " and types='GroupOption'\r\n";
                    string scoresSql = " select ";
                    DataSet groupSubjects = DBHelper.Instance.ExeDataSet(subjectsSql);
                    // Builds a select of the entry's GroupOption columns joined with +. For
                    // example, subjects 7 and 9 and entry 12 give "select  ctrl7+ ctrl9 from
                    // survery_lists where  id=12".
                    foreach (DataRow subjectRow in groupSubjects.Tables[0].Rows)
                    {
                        scoresSql = scoresSql + " ctrl" + subjectRow["id"] + "+";
                    }
                    // Drops the + after the last column name.
                    if (scoresSql.EndsWith("+"))
                    {
                        scoresSql = scoresSql.Substring(0, scoresSql.Length - 1);
                    }
                    scoresSql = scoresSql + " from survery_lists where  id=" + int.Parse(this.Request.QueryString["id"]);
                    object scoreText = DBHelper.Instance.ExeScalar(scoresSql);
                    string script = "";
                    // Scores are split on ';' and paired with the options by position: scores[i]
                    // goes to the i-th row of groupItems. Fewer scores than options throws
                    // IndexOutOfRangeException.
                    string[] scores = scoreText.ToString().Split(new char[] { ';' });
                    int itemCount = groupItems.Tables[0].Rows.Count;
                    for (int i = 0; i < itemCount; i++)
                    {
                        DataRow itemRow = groupItems.Tables[0].Rows[i];
                        // Each statement uses a jQuery-style $ selector to check the radio whose
                        // group name and value match. The score is JavaScript-string encoded
                        // before it goes into the selector.
                        script = script + "$('input[type=radio][name=groupoption" + itemRow["itemid"] + "][value=" + System.Web.HttpUtility.JavaScriptStringEncode(scores[i]) + "]').attr('checked', true);";
                    }
                    // Registered as a startup script under the key "ok", so it is written after
                    // the form's markup.
                    this.Page.RegisterStartupScript("ok", "<script>" + script + "</script>");
                }
            }
        }
    }
}
