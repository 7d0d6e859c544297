/*
 * Base page for content-writing admin pages, with a news editor built on it that stores an article
 * as page 1 plus further numbered pages. The base constructor reads the module, tab and item ids
 * from the query string, and Page_Init redirects users who hold no write right. In Addnews, the
 * pagecount dropdown lists the page numbers. View state keeps three values: the article id
 * ("newsid") once page 1 has been saved, the page currently in the editor ("selectpage"), and the
 * return URL. PrepareParameter copies the form into the underscore-prefixed fields. The insert,
 * remove, page-switch and submit handlers each save or drop the current page before moving, and
 * RestoreData reloads whichever page is selected.
 */
using System;
using System.Web;
using System.Web.UI;//running the page under  the webpage 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;



public class AdminWritePage : System.Web.UI.Page
{
    //每一页需要的模块id
    public int moduleId = 0;
    //是否为编辑状态
    public bool isedit = false;
    //选中的当前tabid
    public int tabId = 0;
    public int itemId = 0;
    public string sql = "";

    public int createUid = 0;
    public int userId = 0;
    public string username = "";    
    public bool maywrite = false;
    public bool maydesign = false;

    public bool isadmin = false;
    public bool ispoweruser = false;
    public bool isboard = false;

    public AdminWritePage()
    {
        userId = UserHelper.GetUserId;
        username = UserHelper.GetUserName;

        if (HttpContext.Current.Request.QueryString["mid"] != null)
        {
            this.moduleId = int.Parse(HttpContext.Current.Request.QueryString["mid"]);
        }
        if (HttpContext.Current.Request.QueryString["tabId"] != null)
        {
            this.tabId = int.Parse(HttpContext.Current.Request.QueryString["tabId"]);
        }
        if (HttpContext.Current.Request.QueryString["itemid"] != null)
        {
            this.itemId = int.Parse(HttpContext.Current.Request.QueryString["itemid"]);
        }
    }
    public void Page_Init()
    {
        //所有还页面用到这个权限
        PageSecurity ps =PortalHelper.GetPageSecurity();
        isadmin = ps.IsAdministrator;
        ispoweruser = ps.IsPowerUsers;
        isboard = ps.IsBoard;

        maywrite = (ps.MayWriteNews || ps.MayWriteTab || ps.MayWriteTree || ps.MayWriteForum || ps.MayWriteAnnounce || ps.MayWriteDoc);
        maydesign = (ps.MayDesignNews || ps.MayDesignTab || ps.MayDesignTree || ps.MayDesignForum || ps.MayDesignAnnounce || ps.MayDesignDoc);
        // Unlike the design base page, access here depends on maywrite; maydesign is only
        // computed.
        if (!maywrite)
        {
            Response.Redirect("../accessdeny.aspx");
        }
    }
    public void CheckRight()
    {
       
    }
    /// <summary>
    /// _返回页面,给出url
    /// </summary>
    public void Reback()
    {
        if (Request.UrlReferrer != null)
        {
            ViewState["UrlReferrer"] = Request.UrlReferrer.ToString();
        }
        else
        {
            // Without a referrer the return URL is the portal default page, resolved relative to
            // this page's folder.
            ViewState["UrlReferrer"] = "../default.aspx";
        }

        
    }


}

namespace Portal.Admin
{
    public class Addnews : AdminWritePage
    {
        protected DropDownList parentname;
        protected HyperLink hlcat;
        protected TextBox title;
        protected RequiredFieldValidator RequiredFieldValidator1;
        protected TextBox littletitle;
        protected TextBox url;
        protected TextBox tags;
        protected DropDownList pagecount;
        protected Button insert;
        protected Button remove;
        protected CheckBox cb_autodownpic;
        protected Dotnet.Controls.HtmlEdit contents;
        protected TextBox intro;
        protected TextBox source;
        protected TextBox sourcelink;
        protected TextBox author;
        protected Button submits;
        protected Button cancelButton;
        protected HtmlGenericControl div_div;
        protected CheckBox bold;
        protected CheckBox italic;
        protected CheckBox underline;
        protected DropDownList color;
        protected TextBox size;
        protected TextBox titleimg;
        protected DropDownList comment;
        protected DropDownList toptype;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.Reback();
                hlcat.Text = "类别管理";
                // Links to category management for the same module.
                hlcat.NavigateUrl="NewsCategory.aspx?mid="+moduleId;
                // Fills the category list for the module. The helper receives -1 as its second
                // argument; the text shown is catname and the value is catid.
                parentname.DataSource = BLL.NewsHelper.GetNewsCategory(moduleId, -1);
                parentname.DataTextField = "catname";
                parentname.DataValueField = "catid";
                parentname.DataBind();
                // A new article starts with a single page numbered 1. selectpage mirrors the
                // dropdown so that later handlers know which page the editor holds.
                pagecount.Items.Add("1");
                this.ViewState["selectpage"] = pagecount.SelectedItem.Value;

                if (Request.QueryString["newscatid"] != null)
                {
                    try
                    {
                        // Preselects the category from the query string. FindByValue returns null
                        // when no item matches, and the empty catch swallows the resulting
                        // exception, which leaves the first category selected.
                        parentname.Items.FindByValue(Request.QueryString["newscatid"]).Selected = true;
                    }
                    catch{}
                }
            }
            else if (Request.QueryString["newscatid"] != null)
            {
                // On postbacks that carry newscatid, the news list for that category is refreshed.
                BLL.NewsHelper.RefreshNewsList(int.Parse(Request.QueryString["newscatid"]));
            }
        }

        /// <summary>
        /// 取消按钮点击
        /// </summary>
        public void CancelBtn_Click(object sender, EventArgs e)
        {
            // Returns to the URL stored by Reback on the first request.
            Response.Redirect(ViewState["UrlReferrer"].ToString());

        }
       
        protected void submits_Click(object sender, EventArgs e)
        {
            // An empty category list leaves nothing to file the article under, so only a message
            // is shown.
            if (this.parentname.SelectedItem == null)
            {
                Helper.Result(this,"请先添加新闻类别");
            }
            else
            {

                int pagecountInScreen = pagecount.Items.Count;
                int selectpage = int.Parse(pagecount.SelectedItem.Value);

                PrepareParameter(out _title, out _catid, out _style, out _contents, out _id, out _intro, out _littletitle, out _source, out _sourcelink, out _author,out _comment, out _isshenhe, out _tags, out _toptype, out _titleimg, out _url, out _uid, out _username);
                // After page 1 has been saved once, its stored id replaces the "0" set by
                // PrepareParameter, so later saves refer to the same article.
                if (this.ViewState["newsid"] != null)
                {
                    _id = this.ViewState["newsid"].ToString();
                }
                // Page 1 carries all the article fields and goes through InsertOrUpdateNews. Any
                // other page number sends only that page's title, contents and style to
                // JumpNewsPaged.
                if (int.Parse(pagecount.SelectedItem.Value) == 1)
                {
                    // The helper's return value is kept as newsid, so the next save in this
                    // editing session passes that id instead of 0.
                    this.ViewState["newsid"] = BLL.NewsHelper.InsertOrUpdateNews(_title, _catid.ToString(), _contents, _style, url.Text, titleimg.Text, _littletitle, _intro, _source, _sourcelink, _author, _comment, _tags, _toptype, int.Parse(_id), moduleId.ToString(), _uid, _username);
                }
                else
                {
                    BLL.NewsHelper.JumpNewsPaged(_id, selectpage.ToString(), _contents, _title, _style);
                }

                title.Text = "";
                contents.Text = "";
                bold.Checked = false;
                underline.Checked = false;
                italic.Checked = false;
                size.Text = "";

                //清除viewstate所保持的数据
                this.ViewState["newsid"] = null;
                this.ViewState["selectpage"] = null;

                // Tags are stored only after the article itself has been saved. The cache refresh
                // is given the "portal_news_" prefix.
                BLL.NewsHelper.InsertTag(_tags);
                Helper.Refresh("portal_news_");

                Response.Redirect(ViewState["UrlReferrer"].ToString());
            }
        }

        protected void insert_Click(object sender, EventArgs e)
        {
            // Adds one page number at the end of the list and moves the selection to the page
            // after the current one. For example, with pages 1..3 and page 2 selected, the list
            // becomes 1..4 and SelectedIndex 2 selects page 3.
            int pagecountInScreen = pagecount.Items.Count;
            int selectpage = int.Parse(pagecount.SelectedItem.Value);

            this.ViewState["selectpage"] = (selectpage + 1);
            pagecount.Items.Clear();
            for (int i = 1; i <= pagecountInScreen + 1; i++)
            {
                pagecount.Items.Add(i.ToString());
            }
            pagecount.SelectedIndex = selectpage;

            // The editor still holds the page that was current before the list was rebuilt, so
            // that page number (selectpage) is the one that gets saved.
            PrepareParameter(out _title, out _catid, out _style, out _contents, out _id, out _intro, out _littletitle, out _source, out _sourcelink, out _author, out _comment,out _isshenhe,out _tags,out _toptype, out _titleimg, out _url, out _uid, out _username);
            if (this.ViewState["newsid"] != null)
            {
                _id = this.ViewState["newsid"].ToString();
            }
            if (selectpage == 1)
            {
                this.ViewState["newsid"] = BLL.NewsHelper.InsertOrUpdateNews(_title, _catid.ToString(), _contents, _style, url.Text, titleimg.Text, _littletitle, _intro, _source, _sourcelink, _author, _comment, _tags, _toptype, int.Parse(_id), moduleId.ToString(), _uid, _username);
            }
            else
            {
                BLL.NewsHelper.InsertOrUpdateNewsPaged(_id, selectpage.ToString(), _contents, _title, _style);
            }
            // The contents box is emptied so the newly selected page starts blank.
            contents.Text = "";
        }

        protected void remove_Click(object sender, EventArgs e)
        {
            // The single remaining page cannot be removed.
            if (pagecount.Items.Count == 1)
            {
                Helper.Result(this, "只有一页，无法删除");
                return;
            }
            // Drops the last number from the list and selects the page before the one being
            // removed. For example, with pages 1..3 and page 3 selected, the list becomes 1..2 and
            // SelectedIndex 1 selects page 2.
            int pagecountInScreen = pagecount.Items.Count;
            int selectpage = int.Parse(pagecount.SelectedItem.Value);

            this.ViewState["selectpage"] = (selectpage - 1);
            pagecount.Items.Clear();
            for (int i = 1; i < pagecountInScreen; i++)
            {
                pagecount.Items.Add(i.ToString());
            }
            pagecount.SelectedIndex = selectpage - 2;

            // When no article id is in view state, _id keeps its current value, which starts each
            // request as "0".
            if (this.ViewState["newsid"] != null)
            {
                _id = this.ViewState["newsid"].ToString();
            }
            // Deletes page number selectpage of the article, then reloads the newly selected page
            // into the form.
            BLL.NewsHelper.DeleteNewsPaged(int.Parse(_id), selectpage);//selectpage为多少页就删除多少页
            RestoreData();
        }

        protected void pagecount_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler fires after the dropdown already shows the new page, so the editor
            // contents still belong to the page recorded in selectpage; that page is saved first.
            if (this.ViewState["selectpage"] != null)
            {
                PrepareParameter(out _title, out _catid, out _style, out _contents, out _id, out _intro, out _littletitle, out _source, out _sourcelink, out _author, out _comment, out _isshenhe, out _tags, out _toptype, out _titleimg, out _url, out _uid, out _username);
                // Content is saved only once the article exists; switching pages before page 1 has
                // been saved stores nothing.
                if (this.ViewState["newsid"] != null)
                {
                    _id = this.ViewState["newsid"].ToString();
                    if (this.ViewState["selectpage"].ToString() == "1")
                    {
                        this.ViewState["newsid"] = BLL.NewsHelper.InsertOrUpdateNews(_title, _catid.ToString(), _contents, _style, url.Text, titleimg.Text, _littletitle, _intro, _source, _sourcelink, _author, _comment, _tags, _toptype, int.Parse(_id), moduleId.ToString(), _uid, _username);
                    }
                    else
                    {
                        BLL.NewsHelper.JumpNewsPaged(_id, this.ViewState["selectpage"].ToString(), _contents, _title, _style);
                    }
                }
            }
            // Item text and value are the same number, because the items were added from a single
            // string.
            this.ViewState["selectpage"] = pagecount.SelectedItem.Text;
            RestoreData();
        }

        public void RestoreData()
        {
            // Defaults of article 0 and page 1 apply until the article has been saved.
            string newsid = "0";
            string selectpage = "1";
            if (this.ViewState["newsid"] != null)
            {
                newsid = this.ViewState["newsid"].ToString();
            }
            selectpage = pagecount.SelectedItem.Value;

            DataTable dt;
            // Page 1 is read from the article row; any other page is read from the paged row for
            // that article and page number. When no row is found, title and contents are cleared.
            if (pagecount.SelectedItem.Value == "1")
            {
                dt = BLL.NewsHelper.GetNews(int.Parse(newsid)).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    title.Text = dt.Rows[0]["title"].ToString();
                    url.Text = dt.Rows[0]["url"].ToString();
                    titleimg.Text = dt.Rows[0]["titleimg"].ToString();
                    contents.Text = dt.Rows[0]["contents"].ToString();
                    BLL.NewsHelper.RestoreFontStyle(bold, italic, underline, color, size, dt.Rows[0]["style"].ToString());
                    littletitle.Text = dt.Rows[0]["littletitle"].ToString();
                    intro.Text = dt.Rows[0]["intro"].ToString();
                    source.Text = dt.Rows[0]["source"].ToString();
                    sourcelink.Text = dt.Rows[0]["sourcelink"].ToString();
                    author.Text = dt.Rows[0]["author"].ToString();
                    tags.Text = dt.Rows[0]["tags"].ToString();
                    // A stored comment value that is not among the list items would throw; the
                    // empty catch keeps the current selection instead.
                    try
                    {
                        comment.SelectedValue = dt.Rows[0]["comment"].ToString();
                    }
                    catch
                    { }
                    toptype.SelectedValue = dt.Rows[0]["toptype"].ToString();
                }
                else
                {
                    title.Text = "";
                    contents.Text = "";
                }
            }
            else
            {
                dt = BLL.NewsHelper.GetNewsPaged(int.Parse(newsid), int.Parse(selectpage)).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    title.Text = dt.Rows[0]["pagetitle"].ToString();
                    contents.Text = dt.Rows[0]["pagecontents"].ToString();
                    BLL.NewsHelper.RestoreFontStyle(bold, italic, underline, color, size, dt.Rows[0]["pagestyle"].ToString());
                }
                else
                {
                    title.Text = "";
                    contents.Text = "";
                }
            }
        }

        /// <summary>
        /// Per-request copies of the form values, filled by PrepareParameter through its out
        /// parameters. Because these are plain fields, they are reset to these initial values on
        /// every postback.
        /// </summary>
        public string _title = "";
        public int _catid = 0;
        public string _style = "";
        public string _contents = "";
        public string _id = "0";
        public string _littletitle = "";
        public string _source = "";
        public string _sourcelink = "";
        public string _author = "";
        public string _intro = "";
        public string _comment = "";
        public string _isshenhe = "";
        public string _tags = "";
        public string _toptype = "";
        public string _url = "";
        public string _titleimg = "";


        public string _uid = "0";
        public string _username = "";



        /// <summary>
        /// The out parameters share the fields' names; the callers pass the fields themselves, so
        /// the results land in the fields.
        /// </summary>
        public void PrepareParameter(out string _title, out int _catid, out string _style, out string _contents, out string _id, out string _intro, out string _littletitle, out string _source, out string _sourcelink, out string _author, out string _comment,out string _isshenhe,out string _tags,out string _toptype, out string _titleimg, out string _url, out string _uid, out string _username)
        {
            _title = "";
            _catid = 0;
            _style = "";
            _contents = "";
            _id = "0";


            _title = title.Text;
            // The selected category id is also kept in Session["catid"].
            Session["catid"] = _catid = int.Parse(parentname.SelectedItem.Value); //字符串到数据的转换  -1 无效的类别
            _style = BLL.NewsHelper.FontStyle(bold, italic, underline, color, size);
            // When the checkbox is ticked, the editor HTML passes through GetHtmlImageUrlList
            // before it is stored.
            if (cb_autodownpic.Checked)
                _contents = PortalHelper.GetHtmlImageUrlList(contents.Text, true);
            else
                _contents = contents.Text;
            _intro = intro.Text;
            _source = source.Text;
            _sourcelink = sourcelink.Text;
            _author = author.Text;

            // An empty short title falls back to the full title.
            _littletitle = littletitle.Text == "" ? _title : littletitle.Text;
            _url =url.Text;
            _titleimg = titleimg.Text;

            _uid = userId.ToString();
            _username = username;

            _comment = comment.SelectedItem.Value;
            // Always sent as "0" from this form.
            _isshenhe = "0";
            // Full-width commas become ASCII commas, so "a，b" turns into "a,b" and both separators
            // give the same tag list.
            _tags = tags.Text.Replace("，", ",");
            _toptype = toptype.SelectedItem.Value;
        }

    }
}
