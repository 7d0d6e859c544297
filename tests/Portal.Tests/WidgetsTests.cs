/*
 * Tests for the home tab's content modules (RSS, iframe, links and vote) and for the message board
 * on tab 5. Module tests add a module through the layout page and edit it through its editor page
 * with the admin client. They then check the result as an anonymous visitor on the front page. The
 * link, vote and message tests rely on records that already exist: module 3 on tab 1, a poll, and
 * message items 1 to 4 in their categories, with item 4 waiting for approval.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class WidgetsTests
{
    const string C = "ctl00$ContentPlaceHolder1$";
    readonly SiteFixture site;
    public WidgetsTests(SiteFixture site) { this.site = site; }

    // Adds a module of the given type to the home tab (tabid 1) through Tablayout and returns its id.
    async Task<string> AddModule(string type, string title)
    {
        var page = await site.Admin.Get("admin/Tablayout.aspx?tabid=1");
        // The type id is looked up by its visible name in the module type list, so the test does
        // not depend on type numbering. No pane is posted beyond what the scraped form already
        // holds.
        var typeId = Regex.Match(page.Html, "value=\"(\\d+)\">" + type + "</option>").Groups[1].Value;
        page = await site.Admin.Post(page, C + "AddModuleBtn", (C + "moduleType", typeId), (C + "moduleTitle", title));
        // Empty if no option carries that title.
        return Regex.Match(page.Html, "value=\"(\\d+)\">" + title + "</option>").Groups[1].Value;
    }

    [Fact]
    public async Task EditorPointsTheRssModuleAtAFeed()
    {
        var mid = await AddModule("RSS", "订阅测试");
        var edit = await site.Admin.Get($"admin/EditRss.aspx?mid={mid}&tabid=1");
        // The proxy checkbox posts back when toggled. Turning it on and then off again, with the
        // port cleared, leaves the module without a proxy.
        edit = await site.Admin.PostBack(edit, C + "isuseproxy", "", (C + "isuseproxy", "on"));
        edit = await site.Admin.PostBack(edit, C + "isuseproxy", "", (C + "isuseproxy", null), (C + "port", ""));
        // The feed is the site's own rss.xml, limited to one entry with date and intro shown, so
        // only the first item may appear.
        await site.Admin.Post(edit, C + "Button1", (C + "src", site.BaseUrl + "rss.xml"), (C + "number", "1"),
            (C + "showdate", "on"), (C + "showintro", "on"));
        var home = await site.NewClient().Get("portal/default.aspx?tabid=1");
        Assert.Contains("示例新闻一", home.Html);
        Assert.Contains("第一条示例简介", home.Html);
        // The date is shown as day, abbreviated month and year.
        Assert.Contains("01 Jun 2015", home.Html);
        Assert.DoesNotContain("示例新闻二", home.Html);
        edit = await site.Admin.Get($"admin/EditRss.aspx?mid={mid}&tabid=1");
        Assert.Contains(site.BaseUrl + "rss.xml", edit.Html);
        // Button3 on the editor deletes the module, which removes its title and its feed items
        // from the home tab.
        await site.Admin.Post(edit, C + "Button3");
        home = await site.NewClient().Get("portal/default.aspx?tabid=1");
        Assert.DoesNotContain("订阅测试", home.Html);
        Assert.DoesNotContain("示例新闻一", home.Html);
    }

    [Fact]
    public async Task EditorSetsAnIframesUrlAndSize()
    {
        var mid = await AddModule("框架", "框架测试");
        var edit = await site.Admin.Get($"admin/EditFrame.aspx?mid={mid}&tabid=1");
        await site.Admin.Post(edit, C + "Button1", (C + "src", "/rss.xml"), (C + "frmwidth", "320"), (C + "frmheight", "240"));
        var home = await site.NewClient().Get("portal/default.aspx?tabid=1");
        // The attributes must appear in the order src, width, height.
        Assert.Matches("<iframe[^>]*src=\"/rss.xml\"[^>]*width=\"320\"[^>]*height=\"240\"", home.Html);
    }

    [Fact]
    public async Task EditorAddsEditsAndDeletesTextAndLogoLinks()
    {
        // Two links are added to module 3: one text link and one with a logo image.
        var edit = await site.Admin.Get("admin/EditLinks.aspx?mid=3&tabid=1");
        await site.Admin.Post(edit, C + "updateButton", (C + "TitleField", "测试链接"), (C + "UrlField", "/about.aspx"));
        edit = await site.Admin.Get("admin/EditLinks.aspx?mid=3&tabid=1");
        await site.Admin.Post(edit, C + "updateButton", (C + "TitleField", "图标链接"), (C + "UrlField", "/logo.aspx"), (C + "Logo", "/images/logo.gif"));
        var home = await site.Admin.Get("portal/default.aspx?tabid=1");
        Assert.Contains(">测试链接</a>", home.Html);
        Assert.Contains("<img src=\"/images/logo.gif\"", home.Html);
        // The home page was fetched as admin; the item id is read from the edit link that follows
        // the text link.
        var itemid = Regex.Match(home.Html, "href=\"/about.aspx\"[^>]*>测试链接</a>\\s*<a[^>]*itemid=(\\d+)").Groups[1].Value;
        edit = await site.Admin.Get($"admin/EditLinks.aspx?itemid={itemid}&mid=3&tabid=1");
        // With an itemid the editor opens the existing link and shows the update label.
        Assert.Contains("更新", edit.Html);
        await site.Admin.Post(edit, C + "updateButton", (C + "TitleField", "改名链接"));
        home = await site.NewClient().Get("portal/default.aspx?tabid=1");
        Assert.Contains(">改名链接</a>", home.Html);
        edit = await site.Admin.Get($"admin/EditLinks.aspx?itemid={itemid}&mid=3&tabid=1");
        // Deleting the text link must leave the logo link in place.
        await site.Admin.Post(edit, C + "deleteButton");
        home = await site.NewClient().Get("portal/default.aspx?tabid=1");
        Assert.DoesNotContain("改名链接", home.Html);
        Assert.Contains("图标链接", home.Html);
    }

    [Fact]
    public async Task VoteModuleShowsTheLatestPollOfItsModule()
    {
        var home = await site.NewClient().Get("portal/default.aspx?tabid=1");
        // The question and one option of the existing poll must show on the home tab.
        Assert.Contains("您最常访问门户的哪个栏目？", home.Html);
        Assert.Contains("人才招聘", home.Html);
        // The deny page shows its refusal message to an anonymous visitor.
        Assert.Contains("您不能投票", (await site.NewClient().Get("vote/deny.aspx")).Html);
    }

    [Fact]
    public async Task AdminMakesMessageCategories()
    {
        var page = await site.Admin.Get("admin/MessageConfig.aspx");
        // The new category is saved with order 9, messages sent to admin, and audit required.
        page = await site.Admin.Post(page, C + "Button1", (C + "catname", "投诉专区"), (C + "txt_orderid", "9"),
            (C + "txt_sendto", "admin"), (C + "cb_needaudit", "on"));
        // The category row lists name, order, recipient and the audit flag as 1.
        Assert.Contains("投诉专区</td><td>9</td><td>admin</td><td>1</td>", page.Html);
        var board = await site.NewClient().Get("portal/default.aspx?tabid=5");
        Assert.Contains(">投诉专区</a>", board.Html);
    }

    [Fact]
    public async Task VisitorReadsTopicsByCategoryAndAMessageWithItsReplies()
    {
        var visitor = site.NewClient();
        // Filtering by msgcatid shows only that category's topics.
        var list = await visitor.Get("portal/default.aspx?tabid=5&msgcatid=1");
        Assert.Contains("门户什么时候开通手机版？", list.Html);
        Assert.DoesNotContain("建议增加文档分类", list.Html);
        list = await visitor.Get("portal/default.aspx?tabid=5&msgcatid=2");
        Assert.Contains("建议增加文档分类", list.Html);
        var detail = await visitor.Get("portal/msg_detail.aspx?tabid=5&itemid=1&msgcatid=1");
        Assert.Contains("希望能在手机上查看通知。", detail.Html);
        Assert.Contains("手机版正在开发中，敬请期待。", detail.Html);
        // An anonymous reader sees the message and its reply but no reply link.
        Assert.DoesNotContain("msg_reply.aspx", detail.Html);
    }

    [Fact]
    public async Task ModeratorRepliesApprovesAndDeletesMessages()
    {
        var visitor = site.NewClient();
        // Item 4 is not yet approved, so it is missing from category 2.
        Assert.DoesNotContain("食堂菜品建议", (await visitor.Get("portal/default.aspx?tabid=5&msgcatid=2")).Html);
        // An anonymous reply must be refused and must not be stored.
        var denied = await visitor.Post(await visitor.Get("portal/msg_reply.aspx?itemid=2"), "btnReply", ("HtmlEdit1$content", "访客回复"));
        Assert.Contains("无权操作", denied.Html);
        Assert.DoesNotContain("访客回复", (await visitor.Get("portal/msg_detail.aspx?tabid=5&itemid=2&msgcatid=1")).Html);

        var reply = await site.Admin.Get("portal/msg_reply.aspx?itemid=2");
        reply = await site.Admin.Post(reply, "btnReply", ("HtmlEdit1$content", "在我的资料页面修改。"));
        Assert.Contains("操作成功", reply.Html);
        Assert.Contains("在我的资料页面修改。", (await visitor.Get("portal/msg_detail.aspx?tabid=5&itemid=2&msgcatid=1")).Html);

        var mgr = await site.Admin.Get("portal/msg_mgr.aspx?tabid=5");
        // Checking the audit filter lists only messages still waiting for approval.
        mgr = await site.Admin.PostBack(mgr, C + "cb_needaudit", "", (C + "cb_needaudit", "on"));
        Assert.Contains("食堂菜品建议", mgr.Html);
        Assert.DoesNotContain("建议增加文档分类", mgr.Html);
        // A visitor posting the approve button for item 4 has no effect; the same post from the
        // admin makes the item visible.
        await visitor.Post(await visitor.Get("portal/msg_mgr.aspx?tabid=5"), C + "btnPass", ("hf_ids", "4"));
        Assert.DoesNotContain("食堂菜品建议", (await visitor.Get("portal/default.aspx?tabid=5&msgcatid=2")).Html);
        await site.Admin.Post(mgr, C + "btnPass", ("hf_ids", "4"));
        Assert.Contains("食堂菜品建议", (await visitor.Get("portal/default.aspx?tabid=5&msgcatid=2")).Html);

        var answer = await site.Admin.Get("portal/Replymessage.aspx?itemid=3");
        // This reply page names its editor field txt_contents$content rather than
        // HtmlEdit1$content.
        answer = await site.Admin.Post(answer, "Button2", ("txt_contents$content", "已转交文档管理员。"));
        Assert.Contains("操作成功", answer.Html);
        Assert.Contains("已转交文档管理员。", (await visitor.Get("portal/msg_detail.aspx?tabid=5&itemid=3&msgcatid=2")).Html);

        // Deleting item 2 removes it from the management list.
        var del = await site.Admin.Get("portal/Deletemessage.aspx?itemid=2");
        del = await site.Admin.Post(del, C + "Button1");
        Assert.Contains("删除成功", del.Html);
        mgr = await site.Admin.Get("portal/msg_mgr.aspx?tabid=5");
        Assert.DoesNotContain("如何修改个人资料？", mgr.Html);
        // The delete button on the management list hides item 4 from its category again.
        await site.Admin.Post(mgr, C + "btnDel", ("hf_ids", "4"));
        Assert.DoesNotContain("食堂菜品建议", (await visitor.Get("portal/default.aspx?tabid=5&msgcatid=2")).Html);
    }
}
