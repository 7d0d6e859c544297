/*
 * Edits a news article that can span several pages. On first load it fills the category list and
 * builds the page-number dropdown from the stored page count. It keeps the article id and the page
 * shown in ViewState, then loads the form through RestoreData. Page 1 holds the full article
 * record (category, subtitle, source, author, tags and so on) and is saved with
 * InsertOrUpdateNews, which returns the id kept in ViewState "newsid". Later pages store only a
 * title, contents and style under that id. Every save first copies the form into the public fields
 * through PrepareParameter; a final submit also counts tags and redirects to the stored referrer.
 */
using System;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using Portal.BLL;
using System.Web.UI;
using System.Web.UI.HtmlControls;
namespace Portal.Admin
{
    /// <summary>
    /// Uses itemId, moduleId, userId, username and the maydesign, isadmin and ispoweruser flags
    /// without declaring them in this class.
    /// </summary>
    public class Editnews : AdminWritePage
    {
        #region "窗体元素定义"
        protected DropDownList parentname;
        protected System.Web.UI.WebControls.HyperLink hlcat;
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
        protected System.Web.UI.WebControls.Button deleteButton;
        protected System.Web.UI.HtmlControls.HtmlGenericControl div_div;
        protected CheckBox bold;
        protected CheckBox italic;
        protected CheckBox underline;
        protected DropDownList color;
        protected TextBox size;
        protected TextBox titleimg;
        protected DropDownList comment;
        protected DropDownList toptype;
        #endregion

        #region "定义窗体上变量"
        /// <summary>
        /// Working copies of form values, filled by PrepareParameter through out arguments before
        /// each save. _id starts as "0" and is replaced by ViewState "newsid" whenever one is
        /// stored.
        /// </summary>
        public String _title = "";
        public int _catid = 0;
        public String _style = "";
        public String _contents = "";
        public String _id = "0";
        public String _littletitle = "";
        public String _source = "";
        public String _sourcelink = "";
        public String _author = "";
        public String _intro = "";
        public String _comment = "";
        public String _isshenhe = "";
        public String _tags = "";

        public String _toptype = "";
        public String _url = "";
        public String _titleimg = "";
        public String _uid = "0";
        public String _username = "";
        #endregion
        #region "控件的初始化"
        protected void Page_Load(object sender, EventArgs e)
        {
            // Users without design, admin or power-user rights may post back only for an item
            // whose stored uid equals their own. Anyone else is redirected before the control
            // event handlers run, because Page_Load fires ahead of them.
            if (Page.IsPostBack && itemId != 0 && !(maydesign || isadmin || ispoweruser))
            {
                DataTable own = NewsHelper.GetNews(itemId).Tables[0];
                if (own.Rows.Count > 0 && userId != int.Parse(own.Rows[0]["uid"].ToString()))
                {
                    Response.Redirect(PortalConst.DenyUrl);
                }
            }
            if (!Page.IsPostBack)
            {
                Reback();
                if (Request.QueryString["itemid"] != null)
                {
                    hlcat.Text = "类别管理";
                    hlcat.NavigateUrl = "NewsCategory.aspx?mid=" + moduleId.ToString();
                    //遍历父级类目				
                    parentname.DataSource = NewsHelper.GetNewsCategory(moduleId, -1);
                    // The dropdown shows catname but posts catid, which PrepareParameter parses
                    // into _catid.
                    parentname.DataTextField = "catname";
                    parentname.DataValueField = "catid";
                    parentname.DataBind();

                    String id = Request.QueryString["itemid"];
                    // Adds one entry per stored page, numbered from 1. For example, a count of 3
                    // gives items 1, 2 and 3, and index 0 selects page 1 so RestoreData loads the
                    // main record.
                    int paged = NewsHelper.GetNewsPageCount(int.Parse(id));
                    for (int i = 1; i <= paged; i++)
                    {
                        pagecount.Items.Add(i.ToString());
                    }
                    pagecount.SelectedIndex = 0;
                    // Both values survive postbacks. selectpage names the page whose content is
                    // currently in the editor, so a page switch can save it before loading
                    // another.
                    this.ViewState["newsid"] = Request.QueryString["itemid"];
                    this.ViewState["selectpage"] = "1";
                    RestoreData();
                }
            }
            else
            {

                // Every postback requires a numeric newscatid on the query string, because
                // int.Parse throws on a missing or non-numeric value.
                NewsHelper.RefreshNewsList(int.Parse(Request.QueryString["newscatid"]));
            }
        }
        #endregion

        #region "提交内容"

        /// <summary>
        /// Splits _tags on commas and, for each non-empty piece, creates or increments its counter
        /// row. It must run after PrepareParameter has filled _tags. Pieces are not trimmed, so
        /// "a,,b,a" adds 2 to "a" and 1 to "b", while "a, b" counts " b" with its leading space.
        /// </summary>
        public void InsertTag()
        {
            string[] tag_array = _tags.Split(',');
            foreach (string tag in tag_array)
            {
                if (tag!= "")
                {
                    // Done as one batch: an unknown tag is inserted with counts 1, and a known tag
                    // has its counts raised by 1.
                    string sql = @"
 if(not exists(select * from  portal_newstag where tagname=@tagname))
begin
insert into portal_newstag(tagname,counts)values(@tagname,1)
end 

else 
begin
 update portal_newstag set counts=counts+1 where tagname=@tagname
end
";
                    DBHelper.Instance.ExeNonquery(sql, new SqlParameter[] { new SqlParameter("@tagname", tag) });
                }
            }

        }
        protected void submits_Click(object sender, EventArgs e)
        {
            int pagedcount = pagecount.Items.Count;
            int selpage = int.Parse(pagecount.SelectedItem.Value);
            // _id comes back as "0" from PrepareParameter and is then replaced by the stored
            // article id, if there is one.
            PrepareParameter(out _title, out _catid, out _style, out _contents, out _id, out _intro, out _littletitle, out _source, out _sourcelink, out _author, out _comment, out _isshenhe, out _tags, out _toptype, out _titleimg, out _url, out _uid, out _username);
            if (this.ViewState["newsid"] != null)
            {
                _id = this.ViewState["newsid"].ToString();
            }
            // Page 1 writes the whole article record and keeps the returned id. Any other page
            // writes only its title, contents and style under the existing id.
            if (int.Parse(pagecount.SelectedItem.Value) == 1)
            {

                this.ViewState["newsid"] = NewsHelper.InsertOrUpdateNews(_title, _catid.ToString(), _contents, _style, url.Text, titleimg.Text, _littletitle, _intro, _source, _sourcelink, _author, _comment, _tags, _toptype, int.Parse(_id), moduleId.ToString(), _uid, _username);

            }
            else
            {
                NewsHelper.JumpNewsPaged(_id, selpage.ToString(), _contents, _title, _style);
            }

            // Form fields and ViewState entries are cleared before leaving, so no article or page
            // state carries into the next request from this form.
            this.title.Text = "";
            this.contents.Text = "";
            this.bold.Checked = false;
            this.underline.Checked = false;
            this.italic.Checked = false;
            this.size.Text = "";
            this.ViewState["newsid"] = null;
            this.ViewState["selectpage"] = null;
            this.ViewState["catid"] = null;
            // Runs on every submit, so submitting the same article twice counts its tags twice.
            InsertTag();
            Helper.Refresh("portal_news_");
            // Needs ViewState "UrlReferrer" to be set, since ToString on a null entry throws.
            Response.Redirect(this.ViewState["UrlReferrer"].ToString());
        }
        #endregion
        #region "按钮事件定义"
        /// <summary>
        /// Admins and power users pass -1 in place of an owner id, and everyone else passes their
        /// own userId.
        /// </summary>
        public void DeleteBtn_Click(object sender, EventArgs e)
        {
            //删除帖子
            if (PortalHelper.isadmin || PortalHelper.ispoweruser)
            {
                NewsHelper.DeleteNewsByItemId(itemId, -1);
            }
            else
            {
                NewsHelper.DeleteNewsByItemId(itemId, userId);
            }
            Helper.Refresh("portal_news_");
            Response.Redirect(this.ViewState["UrlReferrer"].ToString());
        }
        /// <summary>
        /// Inserts a page after the selected one and moves the editor to it. The current content is
        /// saved under the page it was typed on, and then the editor is cleared. Example: with 4
        /// pages and page 2 selected, the list is rebuilt as 1 to 5, SelectedIndex 2 picks page 3,
        /// selectpage becomes 3, and the content is saved as page 2.
        /// </summary>
        protected void insert_Click(object sender, EventArgs e)
        {

            int pagedcount = pagecount.Items.Count;
            int selpage = int.Parse(pagecount.SelectedItem.Value);
            // Stored as an int here, while other handlers store strings; readers compare it
            // through ToString, so both forms work.
            this.ViewState["selectpage"] = selpage + 1;
            pagecount.Items.Clear();

            for (int i = 1; i <= pagedcount + 1; i++)
            {
                pagecount.Items.Add(i.ToString());
            }
            pagecount.SelectedIndex = selpage;
            PrepareParameter(out _title, out _catid, out _style, out _contents, out _id, out _intro, out _littletitle, out _source, out _sourcelink, out _author, out _comment, out _isshenhe, out _tags, out _toptype, out _titleimg, out _url, out _uid, out _username);
            if (this.ViewState["newsid"] != null)
            {
                _id = this.ViewState["newsid"].ToString();
            }
            // selpage is the page number from before the switch, so the content is saved where it
            // was typed.
            if (selpage == 1)
            {

                this.ViewState["newsid"] = NewsHelper.InsertOrUpdateNews(_title, _catid.ToString(), _contents, _style, url.Text, titleimg.Text, _littletitle, _intro, _source, _sourcelink, _author, _comment, _tags, _toptype, int.Parse(_id), moduleId.ToString(), _uid, _username);

            }
            else
            {

                NewsHelper.InsertOrUpdateNewsPaged(_id, selpage.ToString(), _contents, _title, _style);
            }
            this.contents.Text = "";

        }
        /// <summary>
        /// Deletes the selected page and shows the one before it; the editor content of the removed
        /// page is not saved. Example: with 4 pages and page 3 selected, the list becomes 1 to 3,
        /// SelectedIndex 1 picks page 2, page 3 is deleted, and RestoreData reloads page 2.
        /// PrepareParameter is not called, so _id is the field default "0" unless ViewState holds
        /// an id.
        /// </summary>
        protected void remove_Click(object sender, EventArgs e)
        {
            int pagedcount = pagecount.Items.Count;
            int selpage = int.Parse(pagecount.SelectedItem.Value);
            this.ViewState["selectpage"] = selpage - 1;
            pagecount.Items.Clear();

            for (int i = 1; i < pagedcount; i++)
            {
                pagecount.Items.Add(i.ToString());
            }
            pagecount.SelectedIndex = selpage - 2;
            if (this.ViewState["newsid"] != null)
            {
                _id = this.ViewState["newsid"].ToString();
            }
            NewsHelper.DeleteNewsPaged(int.Parse(_id), selpage);
            RestoreData();

        }
        public void CancelBtn_Click(object sender, EventArgs e)
        {
            Response.Redirect(this.ViewState["UrlReferrer"].ToString());
        }

        /// <summary>
        /// First saves the page that was on screen, taking its number from ViewState "selectpage"
        /// because the dropdown already shows the new choice. It then records and loads the newly
        /// chosen page. Nothing is saved until an article id exists in ViewState.
        /// </summary>
        protected void pagecount_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.ViewState["selectpage"] != null)
            {
                PrepareParameter(out _title, out _catid, out _style, out _contents, out _id, out _intro, out _littletitle, out _source, out _sourcelink, out _author, out _comment, out _isshenhe, out _tags, out _toptype, out _titleimg, out _url, out _uid, out _username);
                if (this.ViewState["newsid"] != null)
                {
                    _id = this.ViewState["newsid"].ToString();
                    if (this.ViewState["selectpage"].ToString() == "1")
                    {
                        this.ViewState["newsid"] = NewsHelper.InsertOrUpdateNews(_title, _catid.ToString(), _contents, _style, url.Text, titleimg.Text, _littletitle, _intro, _source, _sourcelink, _author, _comment, _tags, _toptype, int.Parse(_id), moduleId.ToString(), _uid, _username);
                    }
                    else
                    {
                        NewsHelper.JumpNewsPaged(_id, this.ViewState["selectpage"].ToString(), _contents, _title, _style);
                    }
                }
            }
            // The item text equals its value, since items are added as plain page-number strings.
            this.ViewState["selectpage"] = pagecount.SelectedItem.Text;
            RestoreData();
        }
        #endregion
        #region "自定义函数"

        /// <summary>
        /// 恢复数据
        /// </summary>
        public void RestoreData()
        {
            // Fills the form for the selected page, using id 0 while no article id is stored. Page
            // 1 reads the main news row and fills every field and dropdown. Any other page reads
            // the page row's pagetitle, pagecontents and pagestyle. When no row is found, only
            // title and contents are cleared.
            String newsid = "0";
            String paged = "1";
            if (this.ViewState["newsid"] != null)
            {
                newsid = this.ViewState["newsid"].ToString();
            }
            paged = pagecount.SelectedItem.Value;
            SqlParameter[] param;
            DataTable dt;
            if (pagecount.SelectedItem.Value == "1")
            {
                param = new SqlParameter[]{
                        new SqlParameter("@id",newsid)
                    };
                dt = NewsHelper.GetNews(int.Parse(newsid)).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    title.Text = dt.Rows[0]["title"].ToString();
                    url.Text = dt.Rows[0]["url"].ToString();
                    titleimg.Text = dt.Rows[0]["titleimg"].ToString();
                    contents.Text = dt.Rows[0]["contents"].ToString();
                    NewsHelper.RestoreFontStyle(bold, italic, underline, color, size, dt.Rows[0]["style"].ToString());
                    littletitle.Text = dt.Rows[0]["littletitle"].ToString();
                    intro.Text = dt.Rows[0]["intro"].ToString();
                    source.Text = dt.Rows[0]["source"].ToString();
                    sourcelink.Text = dt.Rows[0]["sourcelink"].ToString();
                    author.Text = dt.Rows[0]["author"].ToString();
                    tags.Text = dt.Rows[0]["tags"].ToString();
                    // FindByValue returns null when the stored catid is not in the list. The empty
                    // catch then keeps the current selection instead of failing the load.
                    try
                    {
                        parentname.Items.FindByValue(dt.Rows[0]["catid"].ToString()).Selected = true;
                    }
                    catch { }
                    //验证权限
                    if (maydesign || isadmin || ispoweruser)
                    { 
                    }
                    else
                    {
                        // Runs on each restore of page 1. A user without design, admin or
                        // power-user rights who does not own the row gets the deny result.
                        if (UserHelper.GetUserId != int.Parse(dt.Rows[0]["uid"].ToString()))
                            Helper.Result(this, PortalConst.DenyText, PortalConst.DenyUrl);
                    }
                    try
                    {
                        comment.Items.FindByValue(dt.Rows[0]["comment"].ToString()).Selected = true;
                    }
                    catch { }
                    // The stored toptype must match a dropdown item, because this lookup has no
                    // surrounding try block.
                    toptype.Items.FindByValue(dt.Rows[0]["toptype"].ToString()).Selected = true;
                }
                else
                {
                    title.Text = "";
                    contents.Text = "";

                }
            }
            else
            {
                dt = NewsHelper.GetNewsPaged(int.Parse(newsid), int.Parse(paged)).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    title.Text = dt.Rows[0]["pagetitle"].ToString();
                    contents.Text = dt.Rows[0]["pagecontents"].ToString();
                    NewsHelper.RestoreFontStyle(bold, italic, underline, color, size, dt.Rows[0]["pagestyle"].ToString());
                }
                else
                {
                    title.Text = "";
                    contents.Text = "";
                }
            }

        }

        /// <summary>
        /// 获取各个参数信息
        /// </summary>
        public void PrepareParameter(out String _title, out int _catid, out String _style, out String _contents, out String _id, out String _intro, out String _littletitle,
            out String _source, out String _sourcelink, out String _author, out String _comment, out String _isshenhe,
            out String _tags, out String _toptype, out String _titleimg, out String _url, out String _uid, out String _username)
        {
            // The callers pass the page's own public fields as the out arguments, so this fills
            // them directly. The first defaults satisfy the out-assignment rule; most are
            // overwritten below, and _id stays "0" for callers to replace from ViewState.
            _title = "";
            _catid = 0;
            _style = "";
            _contents = "";
            _id = "0";
            _title = title.Text;
            // Also records the chosen category in Session["catid"]. int.Parse needs a selected
            // category whose value is numeric.
            Session["catid"] = _catid = int.Parse(parentname.SelectedItem.Value);
            _style = NewsHelper.FontStyle(bold, italic, underline, color, size);
            if (cb_autodownpic.Checked)
            {
                _contents = PortalHelper.GetHtmlImageUrlList(contents.Text, true);
            }
            else
            {
                _contents = contents.Text;
            }
            _intro = intro.Text;
            _source = source.Text;
            _sourcelink = sourcelink.Text;
            _author = author.Text;
            // An empty subtitle falls back to the title.
            _littletitle = littletitle.Text == "" ? _title : littletitle.Text;
            _url = url.Text;
            _titleimg = titleimg.Text;
            _uid = userId.ToString();
            _username = username;
            _comment = comment.SelectedItem.Value;
            _isshenhe = "0"; //发文章默认为未通过状态0
            // After this replacement, InsertTag's split on ',' treats both comma forms as
            // separators.
            _tags = tags.Text.Replace("，", ",");//把中文逗号转化成英文逗号
            _toptype = toptype.SelectedItem.Value;
        }
        #endregion
}
}
