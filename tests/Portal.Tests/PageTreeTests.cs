/*
 * Tests the page tree of a tab module. Nodes of each content type are created through the admin
 * forms, then renamed, moved, deleted, filled with uploads and content, and checked from both the
 * admin view and an anonymous visitor's view. NewNode and Upload wrap the two form flows that
 * repeat across tests, and node ids are read back from rendered HTML with Find. Several tests lean
 * on the shared site's sample data: tab 6 and its nodes, and recycle-bin entries. Each refused
 * visitor action is followed by an admin read showing that nothing changed.
 */
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class PageTreeTests
{
    /// <summary>
    /// Full-name prefix of placeholder controls, needed for posted field names.
    /// </summary>
    const string P = "ctl00$ContentPlaceHolder1$";

    /// <summary>
    /// A minimal one-page PDF whose content stream draws the text that the flipbook check later
    /// finds in the generated HTML. Its declared Length of 44 equals the byte count of the BT ...
    /// ET line, so changing that text means updating the Length.
    /// </summary>
    const string Pdf = "%PDF-1.4\n1 0 obj\n<</Type/Catalog/Pages 2 0 R>>\nendobj\n2 0 obj\n<</Type/Pages/Kids[3 0 R]/Count 1>>\nendobj\n"
        + "3 0 obj\n<</Type/Page/Parent 2 0 R/MediaBox[0 0 200 100]/Contents 4 0 R/Resources<</Font<</F1 5 0 R>>>>>>\nendobj\n"
        + "4 0 obj\n<</Length 44>>stream\nBT /F1 12 Tf 20 50 Td (Hello flipbook) Tj ET\nendstream\nendobj\n"
        + "5 0 obj\n<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>\nendobj\ntrailer\n<</Root 1 0 R>>\n%%EOF\n";

    readonly SiteFixture site;
    public PageTreeTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// Returns the first capture group, or an empty string when nothing matches. A missing element
    /// therefore shows up later as a wrong id or URL rather than failing here.
    /// </summary>
    static string Find(string html, string pattern) =>
        Regex.Match(html, pattern, RegexOptions.Singleline).Groups[1].Value;

    // Creates a node of the home tab's first module through the full form; returns its id from the tree.
    async Task<string> NewNode(string types, string name)
    {
        // Opens the blank page for module 1 with the requested content type. Posting a name ends
        // on tab 1's portal page.
        var blank = await site.Admin.Get("admin/blankpage.aspx?mid=1&types=" + types);
        var done = await site.Admin.Post(blank, P + "btn_Submit", (P + "txt_pagename", name));
        Assert.EndsWith("portal/default.aspx?tabid=1", done.Url);
        // The tree link is matched together with its types and tabid query and its exact text, so
        // the id belongs to the node of that type just named. Escaped &amp; is matched literally.
        return Find((await site.Admin.Get("admin/PageTree.aspx?mid=1")).Html, "treeid=(\\d+)&amp;mid=1&amp;types=" + types + "&amp;tabid=1\">" + name + "<");
    }

    async Task Upload(string node, string types, string file, byte[] data)
    {
        // An empty types value uploads a document; the photo test passes image.
        var page = await site.Admin.Get($"portal/pagedoc.aspx?types={types}&treeid={node}&mid=1");
        page = await site.Admin.Upload(page, "Button1", "f1", file, data);
        // The only success signal is the script that reloads the parent frame.
        Assert.Contains("parent.location.reload()", page.Html);
    }

    [Fact]
    public async Task EditorBuildsAndEditsATabsPageTree()
    {
        var create = await site.Admin.Get("admin/CreatePage.aspx?mid=1");
        // The create page must offer the vote type among its blank-page links.
        Assert.Contains("blankpage.aspx?mid=1&amp;types=pagevote", create.Html);
        // Maps each content type to the id of the node created for it.
        var ids = new Dictionary<string, string>();
        foreach (var t in new[] { "pages", "pagedoc", "pagephoto", "pageform", "pagevote" })
            ids[t] = await NewNode(t, "树节点" + t);
        // Quick mode adds a child under an existing node, here the document node. It answers with
        // a parent reload rather than a redirect.
        var quick = await site.Admin.Get($"admin/blankpage.aspx?t=quick&treeid={ids["pagedoc"]}&types=pagedoc");
        quick = await site.Admin.Post(quick, P + "btn_Submit", (P + "txt_pagename", "树子目录"));
        Assert.Contains("parent.location.reload()", quick.Html);

        var edit = await site.Admin.Get($"admin/pagetreeedit.aspx?treeid={ids["pages"]}&mid=1&tabid=1");
        // Renames, reorders, flags and reparents the pages node under the form node in one post.
        // The reopen further down checks the parent and the order.
        edit = await site.Admin.Post(edit, P + "add", (P + "txt_pagename", "树节点改名"), (P + "txt_orderid", "5"),
            (P + "cb_needaudit", "on"), (P + "cb_ispublic", "on"), (P + "ddl_parentname", ids["pageform"]));
        Assert.Contains("操作成功", edit.Html);
        var photo = await site.Admin.Get($"admin/pagetreeedit.aspx?treeid={ids["pagephoto"]}&mid=1&tabid=1");
        // An anonymous client is sent to the access-deny page. Replaying the admin-fetched form as
        // that visitor must not delete anything: the node stays in the tree until the admin posts
        // the same form.
        var visitor = site.NewClient();
        Assert.EndsWith("accessdeny.aspx", (await visitor.Get($"admin/pagetreeedit.aspx?treeid={ids["pagephoto"]}&mid=1&tabid=1")).Url);
        await visitor.Post(photo, P + "del");
        Assert.Contains("树节点pagephoto", (await site.Admin.Get("admin/PageTree.aspx?mid=1")).Html);
        Assert.Contains("操作成功", (await site.Admin.Post(photo, P + "del")).Html);
        var doc = await site.Admin.Get($"admin/pagetreeedit.aspx?treeid={ids["pagedoc"]}&mid=1&tabid=1");
        // Picking the node's own child as its new parent is refused. Deleting a node that still
        // has a child gets a separate refusal.
        var below = await site.Admin.Post(doc, P + "add", (P + "ddl_parentname", Find(doc.Html, "value=\"(\\d+)\">[^<]*树子目录<")));
        Assert.Contains("无法将自己类移动到自己的子类中", below.Html);
        Assert.Contains("请先删除子页面", (await site.Admin.Post(doc, P + "del")).Html);

        var settings = await site.Admin.Get("admin/ModuleSettings.aspx?mid=1&tabid=1");
        // The tree is reached through the link on the module settings page, unescaped, and must
        // show the deleted node gone and the renamed node in the TreeView.
        var tree = (await site.Admin.Get("admin/" + Find(settings.Html, "href='(PageTree.aspx\\?mid=1&amp;tabid=1)'").Replace("&amp;", "&"))).Html;
        Assert.DoesNotContain("树节点pagephoto", tree);
        Assert.Matches("TreeView1_\\d+_\\d+_txt\"[^>]*>树节点改名<", tree);
        edit = await site.Admin.Get($"admin/pagetreeedit.aspx?treeid={ids["pages"]}&mid=1&tabid=1");
        Assert.Contains($"<option selected=\"selected\" value=\"{ids["pageform"]}\">", edit.Html);
        Assert.Contains("value=\"5\"", edit.Html);
        // An anonymous client sees the quick child on the public tab page.
        Assert.Contains("树子目录", (await site.NewClient().Get("portal/default.aspx?tabid=1")).Html);
    }

    [Fact]
    public async Task UserUploadsDocumentsAndPicturesIntoNodes()
    {
        var node = await NewNode("pagedoc", "上传目录");
        // A UTF-8 text file goes into the document node, and the shared PNG goes into the photo
        // node with types=image.
        await Upload(node, "", "report.txt", Encoding.UTF8.GetBytes("季度报告"));
        var photos = await NewNode("pagephoto", "图片目录");
        await Upload(photos, "image", "pic.png", PhotoTests.Picture);
        var pdf = await site.Admin.Get($"portal/pagedoc.aspx?treeid={node}&mid=1");
        // The PDF goes through btn_Flip after a postback that ticks CheckBox1. Its response is not
        // checked here; only the later listing is.
        pdf = await site.Admin.PostBack(pdf, "CheckBox1", "", ("CheckBox1", "on"));
        await site.Admin.Upload(pdf, "btn_Flip", "file_pdf", "manual.pdf", Encoding.ASCII.GetBytes(Pdf));
        // The extension here is refused, with a message that names it.
        var memo = await site.Admin.Upload(await site.Admin.Get($"portal/pagedoc.aspx?treeid={node}&mid=1"), "Button1", "f1", "memo.tx", Encoding.UTF8.GetBytes("备忘"));
        Assert.Contains("禁止上传.tx类型的文件", memo.Html);
        var visitor = site.NewClient();
        var denied = await visitor.Get($"portal/pagedoc.aspx?treeid={node}&mid=1");
        // The anonymous client is refused both kinds of upload, including after the same checkbox
        // postback.
        Assert.Contains("无权上传", (await visitor.Upload(denied, "Button1", "f1", "visitor.txt", Encoding.UTF8.GetBytes("访客"))).Html);
        denied = await visitor.PostBack(denied, "CheckBox1", "", ("CheckBox1", "on"));
        Assert.Contains("无权上传", (await visitor.Upload(denied, "btn_Flip", "file_pdf", "visitor.pdf", Encoding.ASCII.GetBytes(Pdf))).Html);

        // The public node page must list exactly two entries, the text file and the flipbook,
        // shown by their icons and the total count. This shows that the refused attempts added
        // nothing.
        var page = await site.NewClient().Get($"portal/default.aspx?tabid=1&treeid={node}");
        Assert.Contains("images/icon/notebook.png", page.Html);
        Assert.Contains("images/icon/pdf.gif", page.Html);
        Assert.Contains("共2条", page.Html);
        // The download link goes through Binn.ashx with an id and a guid, and the body must equal
        // the uploaded text exactly.
        var file = await site.NewClient().Get("portal/" + Find(page.Html, "(Binn.ashx\\?id=\\d+&guid=[\\w-]+)'[^>]*>report.txt"));
        Assert.Equal("季度报告", file.Html);
        // The flipbook is an HTML file under uploads that carries the PDF's text.
        var book = await site.NewClient().Get(Find(page.Html, "href='\\.\\./(uploads/[^']+\\.html)'"));
        Assert.Contains("Hello flipbook", book.Html);

        var gallery = await site.NewClient().Get($"portal/default.aspx?tabid=1&treeid={photos}");
        Assert.Contains($"pagedoc.aspx?types=image&amp;treeid={photos}&amp;mid=1", gallery.Html);
        // The backreference \1 ties the full-size link and the thumbnail to the same id.
        var image = Find(gallery.Html, "href='Binn.ashx\\?types=o&id=(\\d+)'[^>]*><img src='Binn.ashx\\?types=s&id=\\1' alt='pic.png'");
        using var http = new HttpClient();
        // A plain HttpClient without cookies fetches both. The full-size bytes must equal the
        // uploaded PNG, and the types=s thumbnail must begin with the JPEG marker bytes FF D8.
        Assert.Equal(PhotoTests.Picture, await http.GetByteArrayAsync(site.BaseUrl + "portal/Binn.ashx?types=o&id=" + image));
        var thumb = await http.GetByteArrayAsync(site.BaseUrl + "portal/Binn.ashx?types=s&id=" + image);
        Assert.Equal(new byte[] { 0xFF, 0xD8 }, thumb.Take(2));
    }

    [Fact]
    public async Task NodeHtmlFormAndVoteContentShowInTheTabPage()
    {
        var client = site.NewClient();
        var tab = await client.Get("portal/default.aspx?tabid=6");
        // Builds a usable URL for a named node on tab 6 by capturing its href and unescaping
        // &amp;.
        string Node(string name) =>
            "portal/" + Find(tab.Html, "href=\"(default.aspx\\?treeid=\\d+[^\"]*)\">" + name + "<").Replace("&amp;", "&");
        async Task<string> Open(string name) => (await client.Get(Node(name))).Html;
        Assert.Contains("公司成立于2006年", await Open("公司介绍"));
        // The editor URL appears only in the admin's view of the node, inside an iframe opener
        // call. The visitor then reuses it to show that both GET and POST are refused and the
        // content is unchanged.
        var editor = Find((await site.Admin.Get(Node("公司介绍"))).Html, "ShowIframeNoScroll\\('/(portal/pagecontents.aspx[^']*)'").Replace("&amp;", "&");
        var refused = await client.Get(editor);
        Assert.Contains("无权编辑", refused.Html);
        refused = await client.Post(refused, "Button1", ("contents$content", "<p>访客改写</p>"), ("txt_orderid", "1"));
        Assert.Contains("无权编辑", refused.Html);
        Assert.Contains("公司成立于2006年", await Open("公司介绍"));
        var edit = await site.Admin.Get(editor);
        Assert.Contains("value=\"公司介绍\"", edit.Html);
        await site.Admin.Post(edit, "Button1", ("contents$content", "<p>公司新介绍</p>"));
        Assert.Contains("<p>公司新介绍</p>", await Open("公司介绍"));
        Assert.Contains("年会合影", await Open("员工风采"));
        var folder = await site.Admin.Get("admin/pagetreeedit.aspx?treeid=3&mid=8&tabid=6");
        // Sample node 3 of module 8 is saved once with cb_ispublic cleared (null) and once ticked,
        // with the root as parent both times. In between, the node opened just before lists no
        // entries.
        Assert.Contains("操作成功", (await site.Admin.Post(folder, P + "add", (P + "cb_ispublic", null), (P + "ddl_parentname", "0"))).Html);
        Assert.Contains("共0条", await Open("员工风采"));
        // Ticking the flag again puts the shared site back as it was for the later checks and
        // tests.
        Assert.Contains("操作成功", (await site.Admin.Post(folder, P + "add", (P + "cb_ispublic", "on"), (P + "ddl_parentname", "0"))).Html);
        Assert.Contains("QJ0001", await Open("请假申请"));
    }

    [Fact]
    public async Task AdminManagesDocumentFoldersAndTheRecycleBin()
    {
        var node = await NewNode("pagedoc", "档案室");
        await Upload(node, "", "jia.txt", Encoding.UTF8.GetBytes("jia"));
        await Upload(node, "", "yi.txt", Encoding.UTF8.GetBytes("乙"));
        // Adds a quick child under the given parent through the blank page.
        async Task Quick(string parent, string name) => await site.Admin.Post(
            await site.Admin.Get($"admin/blankpage.aspx?t=quick&treeid={parent}&types=pagedoc"), P + "btn_Submit", (P + "txt_pagename", name));
        // A name containing markup tests escaping: the folder, file and delete pages must all show
        // it escaped.
        await Quick(node, "<b>粗体</b>");
        var inner = await site.Admin.Get($"admin/Module_Mgr_Page_Folder.aspx?treeid={node}&tabid=1");
        Assert.Contains(">&lt;b&gt;粗体&lt;/b&gt;</a>", inner.Html);
        // The first folder link on the new node's page is taken as the bold node's id.
        var bold = Find(inner.Html, "href='Module_Mgr_Page_Folder.aspx\\?treeid=(\\d+)&");
        await Quick(bold, "粗体子目录");
        inner = await site.Admin.Get($"admin/Module_Mgr_Page_Folder.aspx?treeid={bold}&tabid=1");
        Assert.Contains(">&lt;b&gt;粗体&lt;/b&gt;</a>", inner.Html);
        // The bold node's own page also renders the name only in escaped form.
        Assert.DoesNotContain("<b>粗体</b>", inner.Html);
        foreach (var page in new[] { "Doc_Files", "Doc_Delete" })
            Assert.Contains("&lt;b&gt;粗体&lt;/b&gt;", (await site.Admin.Get($"admin/{page}.aspx?treeid={bold}&foldername=%3Cb%3E%E7%B2%97%E4%BD%93%3C%2Fb%3E")).Html);
        var folders = await site.Admin.Get("admin/Module_Mgr_Page_Folder.aspx");
        var files = await site.Admin.Get("admin/" + Find(folders.Html, "href='(Doc_Files.aspx\\?treeid=" + node + "&[^']*)'"));
        // Filtering by jia hides yi.txt. The jia row's checkbox value is then posted as hf_ids to
        // btn_del.
        files = await site.Admin.Post(files, "Button1", ("txt_filename", "jia"));
        Assert.DoesNotContain("yi.txt", files.Html);
        files = await site.Admin.Post(files, "btn_del", ("hf_ids", Find(files.Html, "value='(\\d+)' /></td>\\s*<td>jia.txt")));
        Assert.Contains("操作成功", files.Html);
        var all = await site.Admin.Get("admin/Module_Mgr_Page_Doc.aspx");
        // A ddl_cat postback narrows the all-documents list to the node before yi.txt is deleted.
        // Both deleted files then appear in the document recycle bin below.
        all = await site.Admin.PostBack(all, P + "ddl_cat", "", (P + "ddl_cat", node));
        all = await site.Admin.Post(all, P + "btn_del", ("hf_ids", Find(all.Html, "value='(\\d+)' /></td>\\s*<td>yi.txt")));
        Assert.DoesNotContain("yi.txt", all.Html);

        // Finds the row for the name on a recycle page, posts its id to the restore or purge
        // button, and checks the name is gone from the returned list. The pattern needs the
        // checkbox cell and the name cell to be adjacent, with no whitespace between them.
        async Task<WebPage> Bin(string page, string button, string name)
        {
            var bin = await site.Admin.Get("admin/" + page);
            Assert.Contains(name, bin.Html);
            bin = await site.Admin.Post(bin, button, ("hf_ids", Find(bin.Html, "value='(\\d+)' /></td><td>" + name)));
            Assert.DoesNotContain(name, bin.Html);
            return bin;
        }
        await Bin("recycledetail.aspx?t=doc", "btn_restore", "jia.txt");
        await Bin("recycledetail.aspx?t=doc", "btn_del", "yi.txt");
        // These three entries come from the shared site's sample data.
        await Bin("recycledetail.aspx?t=pic", "btn_del", "旧海报.jpg");
        await Bin("recycleform.aspx?t=form", "btn_restore", "春游照片");
        await Bin("recyclecustomlist.aspx?t=customlist", "btn_del", "QJ0002");
        // jia.txt is back on the public node page and yi.txt is not; the restored form entry shows
        // on tab 6 under node 3.
        var docs = await site.NewClient().Get($"portal/default.aspx?tabid=1&treeid={node}");
        Assert.Contains("jia.txt", docs.Html);
        Assert.DoesNotContain("yi.txt", docs.Html);
        Assert.Contains("春游照片", (await site.NewClient().Get("portal/default.aspx?tabid=6&treeid=3")).Html);

        // Deleting the folder itself removes it from the folder list as well.
        var drop = await site.Admin.Get($"admin/Doc_Delete.aspx?treeid={node}&foldername=档案室");
        Assert.Contains("删除成功", (await site.Admin.Post(drop, "btn_del")).Html);
        Assert.DoesNotContain("档案室", (await site.Admin.Get("admin/Module_Mgr_Page_Folder.aspx")).Html);
    }
}
