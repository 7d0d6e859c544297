/*
 * Exercises the form designer and the submission workflow: admins build forms through the step0 to
 * step4 wizard pages, users fill in and print them, approvers pass them on, and admins search,
 * mark and delete submissions. NewForm creates a node on tab 1 and walks it to step2, and
 * AddQuestion and AddOption add questions and their options. ReadyForm builds a two-question form
 * whose text field is posted as ctrl2 and whose group option is named groupoption<n>. Submit fills
 * that form in and reads back the new id and order number. Every step runs as site.Admin, except
 * in the approval test, which signs in users made by NewUser.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class FormsTests
{
    const string P = "ctl00$ContentPlaceHolder1$";
    /// <summary>
    /// Random starting point so that user names made in the approval test differ between runs.
    /// Interlocked.Increment keeps them distinct within a run.
    /// </summary>
    static int nextTree = new Random().Next(100000, 900000);
    readonly SiteFixture site;
    public FormsTests(SiteFixture site) { this.site = site; }

    [Fact]
    public async Task AdminDesignsAFormStepByStep()
    {
        var (treeid, activeid, step2) = await NewForm("请假单");
        step2 = await AddQuestion(step2, "请假事由", "TextBox");
        step2 = await AddQuestion(step2, "请假类型", "RadioButtonList");
        step2 = await AddQuestion(step2, "附带物品", "CheckBoxList");
        step2 = await AddQuestion(step2, "满意程度", "GroupOption", (P + "coin", "7"), (P + "bad", "差"), (P + "good", "好"));
        // Adds 事假 to question id 2; the step3 assertion below expects it there.
        await AddOption(activeid, 2, "事假");
        // Row 2 is put into edit mode, then updated by posting __EVENTTARGET and __EVENTARGUMENT
        // directly, using the edit-row field names read through Field.
        step2 = await site.Admin.PostBack(step2, P + "GridView1", "Edit$2");
        step2 = await site.Admin.Post(step2, null, ("__EVENTTARGET", P + "GridView1"), ("__EVENTARGUMENT", "Update$2"),
            (step2.Field("txt_subject"), "携带物品"), (step2.Field("txt_col"), "3"));
        Assert.Contains("携带物品", step2.Html);
        step2 = await site.Admin.PostBack(step2, P + "GridView1", "Delete$2");
        Assert.DoesNotContain("携带物品", step2.Html);
        // The group option question links to CoinAndText by autoid.
        var autoid = Regex.Match(step2.Html, @"CoinAndText\.aspx\?autoid=(\d+)").Groups[1].Value;
        var coin = await site.Admin.Get("admin/CoinAndText.aspx?autoid=" + autoid);
        // This page posts plain names without the P prefix; the value posted as mid must come back
        // as value="一般".
        await site.Admin.Post(coin, "Button1", ("mid", "一般"));
        Assert.Contains("value=\"一般\"", (await site.Admin.Get("admin/CoinAndText.aspx?autoid=" + autoid)).Html);
        var step3 = await site.Admin.Get("admin/step3.aspx?activeid=" + activeid);
        Assert.Contains("事假", step3.Html);
        // LinkButton2 must land on step4, and the survey list then shows the form as 进行中.
        var step4 = await site.Admin.PostBack(step3, P + "LinkButton2", "");
        Assert.EndsWith("step4.aspx", step4.Url);
        Assert.Contains("请假单", step4.Html);
        var list = await site.Admin.Get("admin/surverylist.aspx");
        Assert.Matches("请假单.*?进行中", list.Html);
    }

    [Fact]
    public async Task UserFillsInSubmitsAndPrintsAForm()
    {
        var (treeid, activeid) = await ReadyForm("报销单");
        // Adds a mandatory FileUpload question. Later questions post cb_mustfilled or
        // cb_issinglerow as an empty string to leave those boxes unticked.
        var step2 = await AddQuestion(await site.Admin.Get("admin/step2.aspx?activeid=" + activeid), "凭证", "FileUpload", (P + "cb_mustfilled", "on"));
        step2 = await AddQuestion(step2, "备注", "TextBox", (P + "cb_mustfilled", ""), (P + "cb_issinglerow", ""));
        await AddQuestion(step2, "服务", "GroupOption", (P + "cb_mustfilled", ""), (P + "cb_issinglerow", "on"), (P + "bad", "很差"), (P + "good", "很好"));
        var init = await site.Admin.Get($"admin/InitForm.aspx?t=s&activeid={activeid}");
        // The server-side initial expression "服务端" + (1 + 2) must be evaluated when the form
        // renders, showing 服务端3.
        await site.Admin.Post(init, "Button1", ("txt_clientsfun", "\"服务端\" + (1 + 2)"));
        var form = await site.Admin.Get($"portal/appform.aspx?treeid={treeid}");
        Assert.Contains("服务端3", form.Html);
        // Without a group option answer the post is refused with 必须选择. With the answer, the empty
        // mandatory upload is refused next.
        var refused = await site.Admin.Post(form, "Button1", ("ctrl2", "差旅费"));
        Assert.Contains("必须选择", refused.Html);
        var group = ("groupoption" + Regex.Match(form.Html, @"name=groupoption(\d+)").Groups[1].Value, "3");
        Assert.Contains("凭证必须上传附件", (await site.Admin.Post(form, "Button1", ("ctrl2", "差旅费"), group)).Html);
        // The upload page address for ctrl3 is read from the form's markup.
        var upload = await site.Admin.Get(Regex.Match(form.Html, @"'\.\./(SimlpeUploadFile\.aspx\?t=customlist&cid=ctrl3)'").Groups[1].Value);
        // Both tool.exe and receipt.pn are refused; only receipt.png is accepted below.
        Assert.Contains("无法上传该类型文件", (await site.Admin.Upload(upload, "Button1", "f", "tool.exe", new byte[] { 77, 90 })).Html);
        Assert.Contains("无法上传该类型文件", (await site.Admin.Upload(upload, "Button1", "f", "receipt.pn", PhotoTests.Picture)).Html);
        var uploaded = await site.Admin.Upload(upload, "Button1", "f", "receipt.png", PhotoTests.Picture);
        // The stored link is read from the script that writes it into hfatta_ctrl3, and
        // Regex.Unescape removes backslash escapes from the captured string.
        var link = Regex.Unescape(Regex.Match(uploaded.Html, @"d\.getElementById\('hfatta_ctrl3'\)\.value = c\.innerHTML = '([^']*)'").Groups[1].Value);
        var (id, orderno) = await Submit(treeid, "差旅费", ("hfatta_ctrl3", link));
        // The order number starts with the prefix SQ set in NewForm, followed by today's date as
        // yyyyMMdd.
        Assert.StartsWith("SQ" + DateTime.Today.ToString("yyyyMMdd"), orderno);
        Assert.Contains(orderno, (await site.Admin.Get($"portal/default.aspx?tabid=1&treeid={treeid}")).Html);
        var print = await site.Admin.Get($"portal/appform_print.aspx?id={id}&treeid={treeid}");
        Assert.Contains("差旅费", print.Html);
        Assert.Contains("<th>很差</th>", print.Html);
        var detail = await site.Admin.Get($"portal/appformdetail.aspx?id={id}&treeid={treeid}");
        Assert.Contains(orderno, detail.Html);
        Assert.Contains("value=\"差旅费\"", detail.Html);
        Assert.Contains("<th>很差</th>", detail.Html);
        // Markup is posted in the group option value and in an extra dept field. The print and
        // detail pages must show it only in encoded form.
        var odd = await site.Admin.Post(form, "Button1", ("ctrl2", "差旅费"), (group.Item1, "<b>粗体</b>"), ("hfatta_ctrl3", link), ("dept", "<b>粗体</b>"));
        var oddId = Regex.Match(odd.Html, @"appform_print\.aspx\?id=(\d+)").Groups[1].Value;
        var oddPrint = await site.Admin.Get($"portal/appform_print.aspx?id={oddId}&treeid={treeid}");
        Assert.Contains("&lt;b&gt;粗体&lt;/b&gt;", oddPrint.Html);
        Assert.DoesNotContain("<b>粗体</b>", oddPrint.Html);
        Assert.DoesNotContain("<b>粗体</b>", (await site.Admin.Get($"portal/appformdetail.aspx?id={oddId}&treeid={treeid}")).Html);
        // The attachment link on the detail page must serve exactly the uploaded bytes, fetched
        // with a plain HttpClient that carries no session.
        var file = Regex.Match(detail.Html, @"<a href='/(uploads/[^']+\.png)'>receipt\.png</a>").Groups[1].Value;
        using var http = new HttpClient();
        Assert.Equal(PhotoTests.Picture, await http.GetByteArrayAsync(site.BaseUrl + file));
    }

    [Fact]
    public async Task ApproversApproveAndForwardASubmission()
    {
        var (treeid, _) = await ReadyForm("采购单");
        var (id, _) = await Submit(treeid, "打印纸");
        var n = Interlocked.Increment(ref nextTree);
        var first = await NewUser("spa" + n);
        var second = await NewUser("spb" + n);
        // The admin names spa<n> as approver, and that user then sees the auditing link in the
        // waiting list.
        var ask = await site.Admin.Get($"portal/appform_auditpeople.aspx?id={id}&treeid={treeid}");
        Assert.Contains("操作成功", (await site.Admin.Post(ask, "btnsubmit", ("txt_auditpeople", "spa" + n))).Html);
        Assert.Contains($"appform_auditting.aspx?id={id}&amp;treeid={treeid}", (await first.Get("portal/appform_waitingaudit.aspx")).Html);
        var inbox = await first.Get("portal/appform_mymsg_lists.aspx");
        Assert.Contains("未读", inbox.Html);
        // Opening the setread link turns the message from 未读 to 已读.
        await first.Get("portal/appform_setread.aspx?id=" + Regex.Match(inbox.Html, @"appform_setread\.aspx\?id=(\d+)").Groups[1].Value);
        Assert.Contains("已读", (await first.Get("portal/appform_mymsg_lists.aspx")).Html);
        var audit = await first.Get($"portal/appform_auditting.aspx?id={id}&treeid={treeid}");
        // Approving with rbl_audit=1 through btn_submit leads to the auditpeople page, where the
        // first approver forwards to the second.
        var forward = await first.Post(audit, "btn_submit", ("rbl_audit", "1"), ("txt_notes", "同意采购"));
        Assert.Contains("appform_auditpeople.aspx", forward.Url);
        await first.Post(forward, "btnsubmit", ("txt_auditpeople", "spb" + n));
        audit = await second.Get($"portal/appform_auditting.aspx?id={id}&treeid={treeid}");
        // The second approver uses btn_submit_2, and both approvers' addresses must appear in the
        // mail log.
        Assert.Contains("操作成功", (await second.Post(audit, "btn_submit_2", ("rbl_audit", "1"))).Html);
        Assert.Contains("spa" + n + "@localhost", site.MailLog());
        Assert.Contains("spb" + n + "@localhost", site.MailLog());
        var logs = await site.Admin.Get("portal/appform_auditlogs.aspx?id=" + id);
        // Two rounds of submit and approve give exactly two log rows of each kind.
        Assert.Equal(2, Regex.Matches(logs.Html, ">提交审批<").Count);
        Assert.Equal(2, Regex.Matches(logs.Html, ">审批同意<").Count);
        var all = await site.Admin.Get("portal/appform_all_list.aspx");
        Assert.Matches($@"appformdetail\.aspx\?id={id}&amp;treeid={treeid}[\s\S]*?同意", all.Html);
    }

    [Fact]
    public async Task AdminSearchesMarksAndDeletesSubmissions()
    {
        var (treeid, _) = await ReadyForm("用车单");
        var (id, orderno) = await Submit(treeid, "外出");
        var list = await site.Admin.Get("portal/appform_all_list.aspx");
        list = await site.Admin.Post(list, P + "btn_search", (P + "txt_orderno", orderno));
        Assert.Contains(orderno, list.Html);
        // A new submission is listed as 不完整 until btn_isfull, with its id in hf_ids, marks it 完整.
        Assert.Contains(">不完整<", list.Html);
        list = await site.Admin.Post(list, P + "btn_isfull", ("hf_ids", id));
        Assert.Contains("操作成功", list.Html);
        Assert.Contains(">完整<", list.Html);
        // After deletion the search finds no rows, but the order number still appears in the
        // recycle list.
        var del = await site.Admin.Get("portal/deletepagevote.aspx?id=" + id);
        Assert.Contains("操作成功", (await site.Admin.Post(del, "btn_del")).Html);
        list = await site.Admin.Post(await site.Admin.Get("portal/appform_all_list.aspx"), P + "btn_search", (P + "txt_orderno", orderno));
        Assert.Contains("没有记录", list.Html);
        Assert.Contains(orderno, (await site.Admin.Get("admin/recyclecustomlist.aspx?t=customlist")).Html);
    }

    /// <summary>A form node on the home tab, its form designed through the node's own link to the wizard.</summary>
    async Task<(int treeid, string activeid, WebPage step2)> NewForm(string title)
    {
        // Adds a pagevote node named title + 节点 under module 1. Its link on tab 1 leads to the
        // node page, whose 设计表单 link opens step0.
        var blank = await site.Admin.Get("admin/blankpage.aspx?mid=1&types=pagevote");
        await site.Admin.Post(blank, P + "btn_Submit", (P + "txt_pagename", title + "节点"));
        var tab = await site.Admin.Get("portal/default.aspx?tabid=1");
        // The href is HTML-encoded, so &amp; is turned back into & before it is followed.
        var node = await site.Admin.Get("portal/" + Regex.Match(tab.Html, "href=\"(default.aspx\\?treeid=\\d+[^\"]*)\">" + title + "节点<").Groups[1].Value.Replace("&amp;", "&"));
        var step0 = await site.Admin.Get(Regex.Match(node.Html, @"href='\.\./(admin/step0\.aspx\?treeid=\d+)'[^>]*>设计表单<").Groups[1].Value);
        int treeid = int.Parse(Regex.Match(step0.Url, @"treeid=(\d+)").Groups[1].Value);
        var page = await site.Admin.Get("admin/" + Regex.Match(step0.Html, @"href=""(step1\.aspx\?treeid=\d+)""").Groups[1].Value);
        // The date range covers today, and SQ becomes the order-number prefix. The resulting URL
        // carries the activeid that step2, items and InitForm need.
        page = await site.Admin.Post(page, P + "LinkButton1", (P + "title", title), (P + "txt_startdate", "2020-01-01"),
            (P + "txt_enddate", "2099-12-31"), (P + "txt_prefix", "SQ"));
        return (treeid, Regex.Match(page.Url, @"activeid=(\d+)").Groups[1].Value, page);
    }

    async Task<WebPage> AddQuestion(WebPage step2, string subject, string type, params (string, string)[] more) =>
        await site.Admin.Post(step2, P + "InsertButton",
            new[] { (P + "subjectTextBox", subject), (P + "itemtype", type) }.Concat(more).ToArray());

    async Task AddOption(string activeid, int id, string item)
    {
        var page = await site.Admin.Get($"admin/items.aspx?activeid={activeid}&id={id}");
        // The item is posted through the details view link dv_item$ctl01, with the field name read
        // from the page.
        await site.Admin.Post(page, "dv_item$ctl01", (page.Field("item"), item));
    }

    /// <summary>A form with a group option of one item and then a text field (ctrl2).</summary>
    async Task<(int treeid, string activeid)> ReadyForm(string title)
    {
        var (treeid, activeid, step2) = await NewForm(title);
        // AddOption uses id 1 here for the first question and id 2 in the designer test for the
        // second, so question ids follow their order within a form.
        step2 = await AddQuestion(step2, "评价", "GroupOption");
        await AddQuestion(step2, "事由", "TextBox", (P + "cb_mustfilled", "on"));
        await AddOption(activeid, 1, "速度");
        return (treeid, activeid);
    }

    async Task<(string id, string orderno)> Submit(int treeid, string text, params (string, string)[] more)
    {
        var form = await site.Admin.Get($"portal/appform.aspx?treeid={treeid}");
        var group = Regex.Match(form.Html, @"name=groupoption(\d+)").Groups[1].Value;
        // The group option is always answered with 3 and ctrl2 gets the text; any extra fields are
        // appended.
        var done = await site.Admin.Post(form, "Button1", new[] { ("ctrl2", text), ("groupoption" + group, "3") }.Concat(more).ToArray());
        // The id comes from the print link on the result page, and the order number from the
        // lbl_orderno label on the print page.
        var id = Regex.Match(done.Html, @"appform_print\.aspx\?id=(\d+)").Groups[1].Value;
        var print = await site.Admin.Get($"portal/appform_print.aspx?id={id}&treeid={treeid}");
        return (id, Regex.Match(print.Html, "id=\"lbl_orderno\">([^<]*)<").Groups[1].Value);
    }

    async Task<WebFormsClient> NewUser(string name)
    {
        var page = await site.Admin.Get("admin/Users_EditUser.aspx");
        // The user gets a fixed password and a name@localhost email, which the approval test later
        // looks for in the mail log.
        await site.Admin.Post(page, P + "add", (P + "username", name), (P + "password", "123456"), (P + "email", name + "@localhost"));
        return await site.SignIn(name, "123456");
    }
}
