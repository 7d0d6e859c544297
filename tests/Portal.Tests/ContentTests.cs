/*
 * Drives the portal's content modules end to end with two kinds of client: site.Admin edits
 * content, and fresh clients from site.NewClient act as anonymous visitors. Each test builds its
 * own tab and module with NewModule and adds a category or single page with NewRow. It then writes
 * content through the admin forms and reads the public pages. Each next address is found in the
 * returned HTML with Link, ItemId or a direct regex. Names are spliced into those patterns, so
 * every test relies on its own literal titles appearing in the markup. The tests share one
 * SiteFixture through the "site" collection, so distinct names keep their rows apart.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

/// <summary>News, announcements, documents, jobs, single pages, search and click counting.</summary>
[Collection("site")]
public class ContentTests
{
    /// <summary>
    /// Prefix of the posted names of controls inside the content placeholder; every field and
    /// button name below is built as Cp plus the control id.
    /// </summary>
    const string Cp = "ctl00$ContentPlaceHolder1$";
    readonly SiteFixture site;

    public ContentTests(SiteFixture site) => this.site = site;

    /// <summary>A new tab holding one module of the given type; returns (tabid, moduleid).</summary>
    async Task<(string tab, string mid)> NewModule(string name, string type)
    {
        // The tab is created with order 90, and its id is read back from the admin link whose text
        // is exactly the name. The name goes into the regex unescaped, so it must hold no regex
        // metacharacters.
        var page = await site.Admin.Get("admin/AddEditTab.aspx");
        page = await site.Admin.Post(page, Cp + "insert", (Cp + "tabname", name), (Cp + "taborder", "90"));
        var tab = Regex.Match(page.Html, "AddEditTab.aspx\\?tabid=(\\d+)'>" + name + "<").Groups[1].Value;
        page = await site.Admin.Get("admin/Tablayout.aspx?tabid=" + tab);
        // The module goes into ContentPanel with the tab name as its title, and its id is read
        // from the option whose text is that title.
        page = await site.Admin.Post(page, Cp + "AddModuleBtn", (Cp + "moduleType", type), (Cp + "moduleTitle", name), (Cp + "modulePanename", "ContentPanel"));
        return (tab, Regex.Match(page.Html, "value=\"(\\d+)\">" + name + "<").Groups[1].Value);
    }

    /// <summary>Adds a category (or single page) on a grid page and returns its id.</summary>
    async Task<string> NewRow(string url, string button, string orderField, string name)
    {
        var page = await site.Admin.Get(url);
        // The name is always posted as catname, but the order field differs per grid page (orderid
        // on some, txt_orderid on others), hence the parameter.
        page = await site.Admin.Post(page, Cp + button, (Cp + "catname", name), (Cp + orderField, "1"));
        // The id comes from the grid row whose second cell is the name. If nothing matches,
        // Groups[1].Value is an empty string rather than an exception.
        return Regex.Match(page.Html, "<td>(\\d+)</td><td>" + name + "</td>").Groups[1].Value;
    }

    /// <summary>The first link whose address matches, as a path from the site root.</summary>
    static string Link(WebPage page, string pattern)
    {
        // The pattern allows an optional ../ or / and an optional portal/ before the caller's
        // pattern. HtmlDecode turns &amp; inside query strings back into &.
        var href = WebUtility.HtmlDecode(Regex.Match(page.Html, "href=[\"']((?:\\.\\./|/)?(?:portal/)?" + pattern + ")[\"']").Groups[1].Value);
        // Normalises to a path from the site root: ../admin/EditDocs.aspx?x becomes
        // admin/EditDocs.aspx?x, /uploads/a.txt becomes uploads/a.txt, and a bare
        // news_detail.aspx?... becomes portal/news_detail.aspx?.... With no match, the empty href
        // takes the last branch and yields just portal/.
        return href.StartsWith("../") ? href[3..] : href.StartsWith("/") ? href[1..] : "portal/" + href;
    }

    /// <summary>
    /// Every page except the last is posted with insert, together with the title and a title image.
    /// The last page is posted with submits plus an intro of title + 摘要. With one page string the
    /// loop does nothing, and pages must never be empty because pages[^1] is read.
    /// </summary>
    async Task WriteNews(string mid, string cat, string tab, string title, params string[] pages)
    {
        var page = await site.Admin.Get($"admin/AddNews.aspx?mid={mid}&newscatid={cat}&tabid={tab}");
        for (int i = 0; i < pages.Length - 1; i++)
            page = await site.Admin.Post(page, Cp + "insert", (Cp + "title", title), (Cp + "contents$content", pages[i]), (Cp + "titleimg", "/images/news.jpg"));
        await site.Admin.Post(page, Cp + "submits", (Cp + "title", title), (Cp + "contents$content", pages[^1]), (Cp + "intro", title + "摘要"));
    }

    /// <summary>
    /// Matches a list link whose text begins with the title; the title is spliced into the regex
    /// unescaped.
    /// </summary>
    static string ItemId(WebPage page, string title) =>
        Regex.Match(page.Html, "itemid=(\\d+)\">" + title + "<").Groups[1].Value;

    [Fact]
    public async Task EditorWritesMultiPageNewsAndVisitorReadsIt()
    {
        // Module type "2" is the one used with the news admin pages here and in the search test.
        var (tab, mid) = await NewModule("新闻测试页", "2");
        var cat = await NewRow("admin/NewsCategory.aspx?mid=" + mid, "Button1", "orderid", "测试新闻类");
        await WriteNews(mid, cat, tab, "两页新闻", "第一页正文", "第二页正文");
        await WriteNews(mid, cat, tab, "后一篇新闻", "后一篇正文");

        var visitor = site.NewClient();
        var list = await visitor.Get($"portal/default.aspx?tabid={tab}");
        Assert.Contains("测试新闻类", list.Html);
        // Both ids come from the visitor's list. The first item's detail page must link to the
        // second item, and its page=2 link must show the second body.
        string first = ItemId(list, "两页新闻"), second = ItemId(list, "后一篇新闻");
        var detail = await visitor.Get(Link(list, "news_detail.aspx[^\"]*itemid=" + first));
        Assert.Contains("第一页正文", detail.Html);
        Assert.Contains("itemid=" + second, detail.Html);
        Assert.Contains("第二页正文", (await visitor.Get(Link(detail, "news_detail.aspx[^\"]*page=2"))).Html);

        var front = $"portal/default.aspx?tabid={tab}&newscatid={cat}";
        // The edit link is taken from the admin's own view of the front page, so this also checks
        // that an admin sees per-item edit links there.
        var edit = await site.Admin.Get(Link(await site.Admin.Get(front), "admin/EditNews.aspx[^\"]*itemid=" + second + "&[^\"]*"));
        Assert.Contains("后一篇正文", edit.Html);
        await site.Admin.Post(edit, Cp + "submits", (Cp + "title", "改过的新闻"));
        Assert.Contains("改过的新闻", (await visitor.Get(front)).Html);
        // Only the title was posted in the edit, and the intro saved at creation (original title +
        // 摘要) is still shown on the edit page afterwards.
        Assert.Contains("后一篇新闻摘要", (await site.Admin.Get(edit.Url)).Html);
        await site.Admin.Post(edit, Cp + "deleteButton");
        Assert.DoesNotContain("改过的新闻", (await visitor.Get(front)).Html);

        // A postback on ddl_cat filters the central news manager to this category. The delete then
        // passes the item id in the hidden field hf_ids.
        var central = await site.Admin.PostBack(await site.Admin.Get("admin/Module_Mgr_News.aspx"), Cp + "ddl_cat", "", (Cp + "ddl_cat", cat));
        Assert.Contains("两页新闻", central.Html);
        await site.Admin.Post(central, Cp + "btn_del", ("hf_ids", first));
        Assert.DoesNotContain("两页新闻", (await visitor.Get(front)).Html);

        var add = $"admin/AddNews.aspx?mid={mid}&newscatid={cat}&tabid={tab}";
        // Removing a page from a fresh one-page item is answered with 只有一页，无法删除.
        Assert.Contains("只有一页，无法删除", (await site.Admin.Post(await site.Admin.Get(add), Cp + "remove")).Html);
        // insert adds a second page with comment 1. Switching back to page 1 while posting comment
        // 0 is still expected to show option 1, 允许, as selected.
        var paged = await site.Admin.Post(await site.Admin.Get(add), Cp + "insert", (Cp + "title", "可评论新闻"), (Cp + "comment", "1"));
        paged = await site.Admin.PostBack(paged, Cp + "pagecount", "", (Cp + "pagecount", "1"), (Cp + "comment", "0"));
        Assert.Contains("<option selected=\"selected\" value=\"1\">允许</option>", paged.Html);
        var chart = new System.Net.Sockets.TcpListener(IPAddress.Parse("127.0.0.2"), 0);
        chart.Start();
        _ = Task.Run(async () =>
        {
            using var c = await chart.AcceptTcpClientAsync();
            // The request is read once before the reply. The reply uses HTTP/1.0 with
            // Content-Length 3, so the three-byte body "GIF" ends the response.
            await c.GetStream().ReadAsync(new byte[4096]);
            await c.GetStream().WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: image/gif\r\nContent-Length: 3\r\n\r\nGIF"));
        });
        await site.Admin.Post(await site.Admin.Get(add), Cp + "submits", (Cp + "title", "<b>粗体</b>"), (Cp + "cb_autodownpic", "on"),
            (Cp + "contents$content", $"<img src=\"http://127.0.0.2:{((IPEndPoint)chart.LocalEndpoint).Port}/chart.ashx\">"));
        // Stopped only after the submit returns, so any fetch of the image must happen during that
        // post.
        chart.Stop();
        // The title may be listed raw or HTML-encoded, so both forms are accepted when picking up
        // the id.
        var bold = Regex.Match((await visitor.Get(front)).Html, "itemid=(\\d+)\">(<b>|&lt;b&gt;)粗体").Groups[1].Value;
        var boldPage = await visitor.Get($"portal/news_detail.aspx?tabid={tab}&mid={mid}&newscatid={cat}&itemid={bold}");
        // On the detail page the title must appear encoded as text. The image source must point to
        // a local /uploads/<digits and dashes>/<word>.jpg file.
        Assert.Contains("<li>&lt;b&gt;粗体&lt;/b&gt;</li>", boldPage.Html);
        Assert.Matches("src=\"/uploads/[\\d-]+/\\w+\\.jpg\"", boldPage.Html);
        // The same item must also display when newscatid is 0.
        var noCat = await visitor.Get($"portal/news_detail.aspx?tabid={tab}&mid={mid}&newscatid=0&itemid={bold}");
        Assert.Contains("<li>&lt;b&gt;粗体&lt;/b&gt;</li>", noCat.Html);
    }

    [Fact]
    public async Task EditorPostsAnnouncementsAndVisitorReadsOne()
    {
        var (tab, mid) = await NewModule("通知测试页", "3");
        var bare = site.NewClient();
        // A bare client posting the module page with no button must see 暂无通知 before any category
        // or item exists.
        Assert.Contains("暂无通知", (await bare.Post(await bare.Get($"portal/default.aspx?tabid={tab}"), null)).Html);
        var cat = await NewRow("admin/AnnounceCat.aspx?mid=" + mid, "btn_submits", "txt_orderid", "测试通知类");
        var url = $"admin/EditAnnouncements.aspx?mid={mid}&announcecatid={cat}&tabid={tab}";
        await site.Admin.Post(await site.Admin.Get(url), Cp + "updateButton",
            (Cp + "TitleField", "普通通知"), (Cp + "releasedepart", "办公室"), (Cp + "detail$content", "普通正文"));
        await site.Admin.Post(await site.Admin.Get(url), Cp + "updateButton",
            (Cp + "TitleField", "置顶通知"), (Cp + "istop", "on"), (Cp + "detail$content", "置顶正文"));

        var visitor = site.NewClient();
        var front = $"portal/default.aspx?tabid={tab}&announcecatid={cat}";
        var list = await visitor.Get(front);
        // The item posted with istop on was created second but must be listed first.
        Assert.True(list.Html.IndexOf("置顶通知") < list.Html.IndexOf("普通通知"));
        var id = ItemId(list, "普通通知");
        var detail = await visitor.Get(Link(list, "announce_detail.aspx[^\"]*itemid=" + id));
        Assert.Contains("普通正文", detail.Html);
        Assert.Contains("办公室", detail.Html);

        // The edit page is the create address plus itemid.
        var edit = await site.Admin.Get(url + "&itemid=" + id);
        await site.Admin.Post(edit, Cp + "updateButton", (Cp + "TitleField", "改过的通知"));
        Assert.Contains("改过的通知", (await visitor.Get(front)).Html);
        await site.Admin.Post(edit, Cp + "deleteButton");
        Assert.DoesNotContain("改过的通知", (await visitor.Get(front)).Html);
    }

    [Fact]
    public async Task EditorUploadsAndReplacesDocumentAndVisitorDownloadsIt()
    {
        var (tab, mid) = await NewModule("文档测试页", "4");
        var cat = await NewRow("admin/DocCategory.aspx?mid=" + mid, "btn_add", "txt_orderid", "测试文档类");
        var front = $"portal/default.aspx?tabid={tab}&doccatid={cat}";
        var url = Link(await site.Admin.Get(front), "admin/EditDocs.aspx[^\"]*");
        // The EditDocs link on the front page must carry the category as doccat=<id>.
        Assert.Contains("doccat=" + cat, url);

        // Both bad.exe and the unknown extension .tx are rejected with 无法上传该类型文件, and the
        // assertion at 156 checks that neither reached the list.
        var page = await site.Admin.Upload(await site.Admin.Get(url), Cp + "updateButton", Cp + "f", "bad.exe", new byte[] { 1 }, (Cp + "docname", "坏文件"));
        Assert.Contains("无法上传该类型文件", page.Html);
        page = await site.Admin.Upload(await site.Admin.Get(url), Cp + "updateButton", Cp + "f", "notes.tx", new byte[] { 1 }, (Cp + "docname", "坏文件"));
        Assert.Contains("无法上传该类型文件", page.Html);
        await site.Admin.Upload(await site.Admin.Get(url), Cp + "updateButton", Cp + "f", "plan.txt", Encoding.UTF8.GetBytes("version one"), (Cp + "docname", "年度计划"));

        var visitor = site.NewClient();
        var list = await visitor.Get(front);
        Assert.DoesNotContain("坏文件", list.Html);
        // Stored files sit under uploads/ followed by a folder of four digits, a dash and two
        // digits.
        Assert.Matches("^uploads/\\d{4}-\\d{2}/", Link(list, "uploads/[^\"]*"));
        // The raw file body comes back through Html, so the download is compared as text.
        Assert.Equal("version one", (await visitor.Get(Link(list, "uploads/[^\"]*"))).Html);

        // Uploading through the item's own edit link without a docname replaces the stored file.
        // The front page's first uploads link then serves "version two".
        var edit = await site.Admin.Get(Link(await site.Admin.Get(front), "admin/EditDocs.aspx[^\"]*itemid=[^\"]*"));
        await site.Admin.Upload(edit, Cp + "updateButton", Cp + "f", "plan2.txt", Encoding.UTF8.GetBytes("version two"));
        Assert.Equal("version two", (await visitor.Get(Link(await visitor.Get(front), "uploads/[^\"]*"))).Html);
    }

    [Fact]
    public async Task EditorPublishesHidesAndDeletesJobs()
    {
        var (tab, mid) = await NewModule("招聘测试页", "5");
        var cat = await NewRow("admin/JobCat.aspx?mid=" + mid, "Button1", "txt_orderid", "测试职位类");
        // Two jobs are posted with the same contact fields, which the visitor page later shows
        // joined into one formatted line.
        foreach (var title in new[] { "测试工程师", "销售代表" })
            await site.Admin.Post(await site.Admin.Get($"admin/EditJob.aspx?mid={mid}&jobcat={cat}&tabid={tab}"), Cp + "updateButton",
                (Cp + "jobtitle", title), (Cp + "workplace", "上海"), (Cp + "showlong", "2030-12-31"), (Cp + "intro$content", title + "职责"),
                (Cp + "txt_contactname", "人事王"), (Cp + "txt_email", "hr@localhost"), (Cp + "txt_tel", "021-8888"));
        var front = $"portal/default.aspx?tabid={tab}&jobcatid={cat}";
        // Singleline lets .*? cross line breaks, and the lazy match picks the first EditJob link
        // after the given title on the admin's front page.
        Func<string, Task<WebPage>> editPage = async title => await site.Admin.Get(WebUtility.HtmlDecode(
            Regex.Match((await site.Admin.Get(front)).Html, title + ".*?\\.\\./(admin/EditJob.aspx[^\"]*)\"", RegexOptions.Singleline).Groups[1].Value));

        // toggleButton hides 销售代表 from visitors; the page reports 操作成功 and the listing below no
        // longer shows that job.
        var page = await site.Admin.Post(await editPage("销售代表"), Cp + "toggleButton");
        Assert.Contains("操作成功", page.Html);
        var visitor = await site.NewClient().Get(front);
        Assert.Contains("测试工程师职责", visitor.Html);
        Assert.Contains("联系人：人事王 邮件：hr@localhost 电话：021-8888", visitor.Html);
        Assert.DoesNotContain("销售代表", visitor.Html);
        var plain = site.NewClient();
        // An empty-target postback on the tab without jobcatid still lists the visible job.
        Assert.Contains("测试工程师职责", (await plain.PostBack(await plain.Get($"portal/default.aspx?tabid={tab}"), "", "")).Html);

        await site.Admin.Post(await editPage("测试工程师"), Cp + "deleteButton");
        Assert.DoesNotContain("测试工程师", (await site.NewClient().Get(front)).Html);
    }

    [Fact]
    public async Task EditorAddsSinglePagesAndVisitorSwitchesBetweenThem()
    {
        var (tab, mid) = await NewModule("单页测试页", "7");
        foreach (var (name, html) in new[] { ("简介页", "<p>简介内容</p>"), ("联系页", "<p>联系内容</p>") })
        {
            // Each single page is a grid row on EditSinglePage; its body is then saved through
            // SingPage using that row id.
            var id = await NewRow($"admin/EditSinglePage.aspx?mid={mid}&tabid={tab}", "btn_add", "txt_orderid", name);
            var edit = await site.Admin.Get("admin/SingPage.aspx?itemid=" + id);
            Assert.Contains("操作成功", (await site.Admin.Post(edit, Cp + "Button1", (Cp + "detail$content", html))).Html);
        }

        var visitor = site.NewClient();
        // Without singlecatid the tab shows the first page; the second is reached through its
        // switch link carrying singlecatid.
        var first = await visitor.Get("portal/default.aspx?tabid=" + tab);
        Assert.Contains("<p>简介内容</p>", first.Html);
        var other = Regex.Match(first.Html, "href=\"(default.aspx\\?tabid=" + tab + "&singlecatid=\\d+)\">联系页<").Groups[1].Value;
        Assert.Contains("<p>联系内容</p>", (await visitor.Get("portal/" + other)).Html);
    }

    [Fact]
    public async Task VisitorSearchesNewsAndOpeningOneCountsAClick()
    {
        var (tab, mid) = await NewModule("搜索测试页", "2");
        var cat = await NewRow("admin/NewsCategory.aspx?mid=" + mid, "Button1", "orderid", "搜索新闻类");
        await WriteNews(mid, cat, tab, "独特关键词新闻", "正文");

        var visitor = site.NewClient();
        // The search page is reached through the search link on the portal home page.
        var search = await visitor.Get(Link(await visitor.Get("portal/default.aspx"), "search.aspx"));
        var page = await visitor.Post(search, Cp + "Button1", (Cp + "TextBox1", "独特关键词"));
        Assert.Contains("searchresult.aspx", page.Url);
        Assert.Contains("独特关键词新闻", page.Html);

        var detail = await visitor.Get(Link(page, "news_detail.aspx[^\"]*"));
        // The detail page embeds click.aspx as an image source. Fetching it once must make the
        // list show 点击:1, which holds because this news item is new.
        var click = WebUtility.HtmlDecode(Regex.Match(detail.Html, "src=\"(click.aspx[^\"]*)\"").Groups[1].Value);
        await visitor.Get("portal/" + click);
        Assert.Contains("点击:1", (await visitor.Get($"portal/default.aspx?tabid={tab}&newscatid={cat}")).Html);
    }
}
