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
        public string activeid = "0";
        public int module = 0;
        public string treeid = "0";

        public void AddCell(string id, string types, string subjects, string ctrlid, bool mustfilled, int col)
        {
            switch (types)
            {
                case "Label":
                {
                    Literal ltItem = new Literal {
                        Text = "  <td class=gwTdLabel  colspan=2> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label item = new Label {
                        ID = ctrlid,
                        Text = subjects,
                        CssClass = "votelabel"
                    };
                    this.content.Controls.Add(item);
                    ltItem = new Literal {
                        Text = "</td> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "TextBox":
                case "Date":
                case "MultiTextBox":
                {
                    Literal ltItem = new Literal {
                        Text = "  <td class=tdLabel >" + subjects + "</td>  <td class=gwTdInput> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label item = new Label {
                        ID = ctrlid
                    };
                    this.content.Controls.Add(item);
                    ltItem = new Literal {
                        Text = "</td> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "FileUpload":
                {
                    Literal ltItem = new Literal {
                        Text = "  <td class=tdLabel >" + subjects + "</td>  <td class=gwTdInput> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label item = new Label {
                        ID = ctrlid,
                        Text = subjects
                    };
                    this.content.Controls.Add(item);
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
                    CheckBoxList list = new CheckBoxList {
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
                        list.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(list);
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

                case "DropDownList":
                {
                    Literal ltItem = new Literal {
                        Text = "   <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue> "
                    };
                    this.content.Controls.Add(ltItem);
                    DropDownList list2 = new DropDownList {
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
                        list2.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(list2);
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
                    RadioButtonList list3 = new RadioButtonList {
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
                        list3.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(list3);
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

        public void AddSingleLine(string id, string types, string subjects, string ctrlid, bool mustfilled, int col, string badword, string midword, string goodword, int coin)
        {
            switch (types)
            {
                case "Label":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr > <td class=tdLabel>&nbsp;</td>  <td  class=tdValue  colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label item = new Label {
                        ID = ctrlid,
                        Text = subjects,
                        CssClass = "votelabel"
                    };
                    this.content.Controls.Add(item);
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
                    Label item = new Label {
                        ID = ctrlid
                    };
                    this.content.Controls.Add(item);
                    ltItem = new Literal {
                        Text = "</td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "FileUpload":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr > <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    Label item = new Label {
                        ID = ctrlid
                    };
                    this.content.Controls.Add(item);
                    ltItem = new Literal {
                        Text = "</td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "CheckBoxList":
                {
                    Literal ltItem = new Literal {
                        Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue  colSpan=3> "
                    };
                    this.content.Controls.Add(ltItem);
                    CheckBoxList list = new CheckBoxList {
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
                        list.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(list);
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
                    DropDownList list2 = new DropDownList {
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
                        list2.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(list2);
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
                    RadioButtonList list3 = new RadioButtonList {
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
                        list3.Items.Add(li);
                    }
                    connection.Close();
                    this.content.Controls.Add(list3);
                    ltItem = new Literal {
                        Text = "   </td></tr> "
                    };
                    this.content.Controls.Add(ltItem);
                    break;
                }

                case "GroupOption":
                {
                    string str = "";
                    string str2 = "";
                    string str3 = "";
                    string str4 = "";
                    int num = (coin + 1) / 2;
                    str3 = str3 + "<tr>";
                    str3 = str3 + "<th>&nbsp;</th>";
                    str3 = str3 + "<th class=head1>&nbsp;</th>";
                    for (int i = 1; i <= coin; i++)
                    {
                        if (i == 1)
                        {
                            str3 = str3 + "<th>" + badword + "</th>";
                            continue;
                        }
                        if (i == num)
                        {
                            str3 = str3 + "<th>" + midword + "</th>";
                            continue;
                        }
                        if (i == coin)
                        {
                            str3 = str3 + "<th>" + goodword + "</th>";
                            continue;
                        }
                        str3 = str3 + "<th>&nbsp;</th>";
                    }
                    str3 = str3 + "</tr>";
                    str4 = "<tr>";
                    str4 = str4 + "<td>&nbsp;</td>";
                    str4 = str4 + "<td class=cell1 >&nbsp;</td>";
                    for (int i = 1; i <= coin; i++)
                    {
                        str4 = str4 + "<td>" + i + "</td>";
                    }
                    str4 = str4 + "</tr>";
                    str = "<table class='grouption'>" + str3 + str4;
                    System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand();
                    System.Data.SqlClient.SqlConnection connection = new System.Data.SqlClient.SqlConnection(Helper.GetCon());
                    command.Connection = connection;
                    command.CommandText = "select  itemid,  id, item from  survery_options where activeid=" + this.activeid + " and id=" + id;
                    connection.Open();
                    System.Data.SqlClient.SqlDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        str2 = "";
                        str2 = "<tr>";
                        str2 = str2 + "<td>" + reader["item"] + "</td>";
                        str2 = str2 + "<td class=cell1>&nbsp;</td>";
                        for (int i = 1; i <= coin; i++)
                        {
                            str2 = string.Concat(new object[] { str2, "<td> <input type=radio value=", i, "  name=groupoption", reader["itemid"].ToString(), " > </td>" });
                        }
                        str2 = str2 + "</tr>";
                        str = str + str2;
                    }
                    connection.Close();
                    str = str + "</table>";
                    Literal literal = new Literal {
                        Text = "  <tr> <td class=tdLabel>" + subjects + "</td>  <td  class=tdValue   colSpan=3> "
                    };
                    this.content.Controls.Add(literal);
                    Literal literal2 = new Literal {
                        Text = str
                    };
                    this.content.Controls.Add(literal2);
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

        protected void Page_Init(object sender, EventArgs e)
        {
            bool isSingleRow = false;
            if (base.Request.QueryString["treeid"] != null)
            {
                this.treeid = int.Parse(base.Request.QueryString["treeid"]).ToString();
                DataSet set = DBHelper.Instance.ExeDataSet(" select * from survery_defineactive where treeid=" + this.treeid);
                this.activeid = set.Tables[0].Rows[0]["id"].ToString();
                set.Tables[0].Rows[0]["clientfun"].ToString();
                set.Tables[0].Rows[0]["serverfun"].ToString();
            }
            System.Data.SqlClient.SqlDataReader reader1 = DBHelper.Instance.ExeDataReader(" select * from survery_defineactive where id=" + this.activeid);
            reader1.Read();
            if (!reader1.HasRows)
            {
                reader1.Close();
            }
            else
            {
                this.lbl_title.Text = reader1["title"].ToString();
                this.Header.Title = reader1["title"].ToString();
                this.lbl_intro.Text = reader1["intro"].ToString();
                DateTime.Parse(reader1["begintime"].ToString());
                DateTime.Parse(reader1["endtime"].ToString());
                bool isPublic = reader1["ispublic"].ToString() == "1";
                bool allowMultiVote = reader1["allowmultivote"].ToString() == "1";
                reader1.Close();
                string cmdText = "SELECT  \r\n             distinct  \r\n             id,  col, mustfilled,\r\n            types,  isSingleRow,\r\n            subject , bad,[mid],good,coin FROM       \r\n            survery_subjects  \r\n            where activeid=" + this.activeid;
                DataSet set2 = DBHelper.Instance.ExeDataSet(cmdText);
                int num = 0;
                int count = set2.Tables[0].Rows.Count;
                for (int i = 0; i < count; i++)
                {
                    num = i + 1;
                    DataRow row = set2.Tables[0].Rows[i];
                    string types = row["types"].ToString();
                    int col = int.Parse(row["col"].ToString());
                    string subjects = row["subject"].ToString();
                    string id = row["id"].ToString();
                    string ctrlid = "ctrl" + id;
                    bool mustfilled = row["mustfilled"].ToString() == "1";
                    isSingleRow = row["IsSingleRow"].ToString() == "1";
                    string badword = row["bad"].ToString();
                    string midword = row["mid"].ToString();
                    string goodword = row["good"].ToString();
                    int coin = int.Parse(row["coin"].ToString());
                    if (isSingleRow)
                    {
                        this.AddSingleLine(id, types, subjects, ctrlid, mustfilled, col, badword, midword, goodword, coin);
                    }
                    else
                    {
                        if (num <= (count - 1))
                        {
                            DataRow row2 = set2.Tables[0].Rows[num];
                            if (row2["IsSingleRow"].ToString() == "0")
                            {
                                Literal literal = new Literal {
                                    Text = "<tr> "
                                };
                                this.content.Controls.Add(literal);
                                this.AddCell(id, types, subjects, ctrlid, mustfilled, col);
                                this.AddCell(row2["id"].ToString(), row2["types"].ToString(), row2["subject"].ToString(), "ctrl" + row2["id"].ToString(), row2["mustfilled"].ToString() == "1", int.Parse(row2["col"].ToString()));
                                literal = new Literal {
                                    Text = "</tr> "
                                };
                                this.content.Controls.Add(literal);
                            }
                            else
                            {
                                Literal literal = new Literal {
                                    Text = "<tr> "
                                };
                                this.content.Controls.Add(literal);
                                this.AddCell(id, types, subjects, ctrlid, mustfilled, col);
                                literal = new Literal {
                                    Text = " <td>&nbsp;</td><td>&nbsp;</td></tr> "
                                };
                                this.content.Controls.Add(literal);
                                this.AddSingleLine(row2["id"].ToString(), row2["types"].ToString(), row2["subject"].ToString(), "ctrl" + row2["id"].ToString(), row2["mustfilled"].ToString() == "1", int.Parse(row2["col"].ToString()), row2["bad"].ToString(), row2["mid"].ToString(), row2["good"].ToString(), int.Parse(row2["coin"].ToString()));
                            }
                        }
                        else if (num == count)
                        {
                            DataRow row3 = set2.Tables[0].Rows[num - 1];
                            if (row3["IsSingleRow"].ToString() == "0")
                            {
                                Literal literal = new Literal {
                                    Text = "<tr> "
                                };
                                this.content.Controls.Add(literal);
                                this.AddCell(row3["id"].ToString(), row3["types"].ToString(), row3["subject"].ToString(), "ctrl" + row3["id"].ToString(), row3["mustfilled"].ToString() == "1", int.Parse(row3["col"].ToString()));
                                literal = new Literal {
                                    Text = " <td>&nbsp;</td><td>&nbsp;</td></tr> "
                                };
                                this.content.Controls.Add(literal);
                            }
                            else
                            {
                                this.AddSingleLine(row3["id"].ToString(), row3["types"].ToString(), row3["subject"].ToString(), "ctrl" + row3["id"].ToString(), row3["mustfilled"].ToString() == "1", int.Parse(row3["col"].ToString()), badword, midword, goodword, coin);
                            }
                        }
                        i++;
                    }
                }
                DataSet set3 = DBHelper.Instance.ExeDataSet("select * from dbo.survery_lists where id=" + int.Parse(this.Request.QueryString["id"]));
                DataRow row4 = set3.Tables[0].Rows[0];
                this.truename.Text = System.Web.HttpUtility.HtmlEncode(row4["username"].ToString());
                this.dept.Text = System.Web.HttpUtility.HtmlEncode(row4["dept"].ToString());
                this.mobile.Text = System.Web.HttpUtility.HtmlEncode(row4["mobile"].ToString());
                this.email.Text = System.Web.HttpUtility.HtmlEncode(row4["email"].ToString());
                this.lbl_orderno.Text = row4["orderno"].ToString();
                this.lbl_id.Text = row4["id"].ToString();
                this.lbl_dt.Text = row4["createdate"].ToString();
                for (int i = 1; i < 0x1f; i++)
                {
                    System.Web.UI.Control control = this.content.FindControl("ctrl" + i);
                    if (control == null)
                    {
                        continue;
                    }
                    if (control.ClientID == ("ctrl" + i))
                    {
                        if (control is Label)
                        {
                            ((Label) control).Text = row4["ctrl" + i].ToString();
                        }
                        else if (control is TextBox)
                        {
                            ((TextBox) control).Text = row4["ctrl" + i].ToString();
                        }
                        else if (control is DropDownList)
                        {
                            try
                            {
                                DropDownList list = (DropDownList) control;
                                list.Items.FindByText(row4["ctrl" + i].ToString()).Selected = true;
                            }
                            catch
                            {
                            }
                        }
                        else if (control is RadioButtonList)
                        {
                            try
                            {
                                RadioButtonList list2 = (RadioButtonList) control;
                                list2.Items.FindByText(row4["ctrl" + i].ToString()).Selected = true;
                            }
                            catch
                            {
                            }
                        }
                        else if (control is CheckBoxList)
                        {
                            try
                            {
                                CheckBoxList set4 = (CheckBoxList) control;
                                Helper.SetCheckBoxListText(row4["ctrl" + i].ToString(), set4);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                if (int.Parse(DBHelper.Instance.ExeScalar(" select count(*) from survery_subjects where activeid=" + this.activeid + " and types='GroupOption'").ToString()) > 0)
                {
                    string str3 = "\r\n\r\n  \r\n  select  itemid  from dbo.survery_options where activeid=" + this.activeid + " and id in\r\n  ( \r\n  SELECT  id\r\n  FROM   [survery_subjects] where activeid=" + this.activeid + " and types='GroupOption'\r\n  )\r\n\r\n";
                    DataSet set7 = DBHelper.Instance.ExeDataSet(str3);
                    string str4 = "\r\n\r\n   SELECT  id\r\n  FROM  [survery_subjects] where activeid=" + this.activeid + " and types='GroupOption'\r\n";
                    string str5 = " select ";
                    DataSet set8 = DBHelper.Instance.ExeDataSet(str4);
                    foreach (object obj2 in set8.Tables[0].Rows)
                    {
                        DataRow row7 = (DataRow) obj2;
                        object obj3 = str5;
                        str5 = string.Concat(new object[] { obj3, " ctrl", row7["id"], "+" });
                    }
                    if (str5.EndsWith("+"))
                    {
                        str5 = str5.Substring(0, str5.Length - 1);
                    }
                    str5 = str5 + " from survery_lists where  id=" + int.Parse(this.Request.QueryString["id"]);
                    object obj4 = DBHelper.Instance.ExeScalar(str5);
                    string str6 = "";
                    string[] strArray = obj4.ToString().Split(new char[] { ';' });
                    int num5 = set7.Tables[0].Rows.Count;
                    for (int i = 0; i < num5; i++)
                    {
                        DataRow row8 = set7.Tables[0].Rows[i];
                        object obj5 = str6;
                        str6 = string.Concat(new object[] { obj5, "$('input[type=radio][name=groupoption", row8["itemid"], "][value=", System.Web.HttpUtility.JavaScriptStringEncode(strArray[i]), "]').attr('checked', true);" });
                    }
                    this.Page.RegisterStartupScript("ok", "<script>" + str6 + "</script>");
                }
            }
        }
    }
}
