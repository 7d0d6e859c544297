/*
 * Covers the photo album flow on tab 6 of the shared site. NewAlbum adds a photo module and a
 * category, NewGroup adds a titled group, and Approve ticks rows on the review page. Pictures are
 * uploaded either directly or through a crop flow in two steps. New groups and pictures stay
 * hidden from visitors until approved, and bulk actions on the photo list write the slideshow file
 * and delete photos. Picture is internal so the page tree tests can upload the same bytes and
 * compare what the site returns.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class PhotoTests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    // A 300x240 PNG picture.
    internal static readonly byte[] Picture = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAASwAAADwCAIAAAA1lM7CAAACAUlEQVR42u3TAQkAAAgEsY9jRCMayxgiDJbg4DJdwKFIACYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBMCJgQTAiYEEwImBBOCCVUAE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCQETggkBE4IJAROCCcGEKoAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEgAnBhIAJwYSACcGEYELAhGBCwIRgQsCEYELAhGBCwIRgQsCEYELAhGBCwIRgQsCEYELAhGBCwIRgQsCEYELAhGBCwIRgQsCEYELAhGBCwIRgQsCEYELAhGBCwIRgQsCEYELAhPDDApCPmSbUn7UOAAAAAElFTkSuQmCC");

    readonly SiteFixture site;
    public PhotoTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// Returns the first capture group, or an empty string when there is no match.
    /// </summary>
    static string Find(string html, string pattern) =>
        Regex.Match(html, pattern, RegexOptions.Singleline).Groups[1].Value;

    // The checkbox of the row that shows the given title.
    static string Box(WebPage page, string title) =>
        Find(page.Html, "name=\"([^\"]+CheckBox1)\"(?:(?!</tr>).)*<td>" + title + "</td>");

    // Puts a photo module on the "关于我们" tab and gives it a category; returns (mid, catid).
    async Task<(string mid, string catid)> NewAlbum(string name)
    {
        var layout = await site.Admin.Get("admin/Tablayout.aspx?tabid=6");
        layout = await site.Admin.Post(layout, P + "AddModuleBtn", (P + "moduleType", "6"), (P + "moduleTitle", name));
        // The module id comes from the layout option whose text is the title, so each test uses
        // its own album name.
        var mid = Find(layout.Html, "value=\"(\\d+)\">" + name + "<");
        var cats = await site.Admin.Get("admin/Photocategory.aspx?mid=" + mid);
        cats = await site.Admin.Post(cats, P + "Button1", (P + "catname", name + "分类"), (P + "orderid", "1"));
        Assert.Contains(name + "分类", cats.Html);
        var tab = await site.NewClient().Get("portal/default.aspx?tabid=6");
        // The category id is read from the public tab page, which also shows that the category is
        // visible there.
        return (mid, Find(tab.Html, "photocatid=(\\d+)'>" + name + "分类<"));
    }

    async Task<WebPage> NewGroup(string mid, string catid, string title)
    {
        var url = $"admin/EditPhoto.aspx?mid={mid}&photocat={catid}&tabid=6";
        // After adding the group, the page is fetched again so callers parse a fresh listing that
        // holds the new group's links.
        var edit = await site.Admin.Post(await site.Admin.Get(url), P + "Add", (P + "txt_title", title));
        Assert.Contains("添加成功，请上传封面照", edit.Html);
        return await site.Admin.Get(url);
    }

    async Task Approve(params string[] titles)
    {
        var review = await site.Admin.Get("admin/Shenhephoto.aspx");
        // Every checkbox name is read from one fetch and all are posted together in a single
        // Button1 submit.
        await site.Admin.Post(review, P + "Button1", titles.Select(t => (Box(review, t), "on")).ToArray());
    }

    [Fact]
    public async Task EditorBuildsAnAlbumAndAVisitorBrowsesIt()
    {
        var (mid, catid) = await NewAlbum("相册甲");
        var edit = await NewGroup(mid, catid, "春游");
        // The new group's cover-upload link carries both the item id and the group id.
        var itemid = Find(edit.Html, "istop=1&id=(\\d+)&");
        var groupid = Find(edit.Html, "istop=1&id=\\d+&groupid=(\\d+)");

        var add = await site.Admin.Get($"admin/addphoto.aspx?groupid={groupid}&catid={catid}");
        // A plain upload into the group; its name without the extension later shows up as the lake
        // row.
        await site.Admin.Upload(add, "Button1", "FileUpload1", "lake.jpg", Picture);

        var step1 = await site.Admin.Get($"UploadImgWithThum.aspx?istop=1&id={itemid}&groupid={groupid}&catid={catid}");
        var step2 = await site.Admin.Upload(step1, "Button1", "f", "cover.png", Picture);
        Assert.EndsWith("UploadImgWithThum2.aspx", step2.Url);
        // Posting the same rendered step-two form twice works. A zero-size selection is refused,
        // and then a 290x230 box finishes the upload.
        Assert.Contains("请选择裁剪区域", (await site.Admin.Post(step2, "Button1", ("x1", "0"), ("y1", "0"), ("x2", "0"), ("y2", "0"))).Html);
        var step3 = await site.Admin.Post(step2, "Button1", ("x1", "0"), ("y1", "0"), ("x2", "290"), ("y2", "230"));
        Assert.Contains("上传完成", step3.Html);

        var url = $"admin/EditPhoto.aspx?mid={mid}&photocat={catid}&tabid=6";
        // The group's crop link reopens step one, this time with txt_title, which adds a second
        // titled picture to the same item.
        var crop = await site.Admin.Get(Find((await site.Admin.Get(url)).Html, "href='\\.\\./(UploadImgWithThum.aspx\\?id=" + itemid + "&[^']*)'[^>]*>上传裁剪图片"));
        step2 = await site.Admin.Upload(crop, "Button1", "f", "crop.png", Picture, ("txt_title", "裁剪图"));
        Assert.Contains("上传完成", (await site.Admin.Post(step2, "Button1", ("x1", "0"), ("y1", "0"), ("x2", "290"), ("y2", "230"))).Html);
        edit = await site.Admin.Get(url);
        Assert.Contains("<td>裁剪图</td>", edit.Html);
        // The cover thumbnail is a .jpg under uploads that an anonymous client can fetch.
        var thumb = Find(edit.Html, "<td>春游</td><td><img src='(/uploads/[^']+\\.jpg)'");
        Assert.Equal(System.Net.HttpStatusCode.OK, (await site.NewClient().Get(thumb)).Status);
        Assert.Contains("<td>lake</td>", edit.Html);
        // The delete link in the lake row is found with the same one-row pattern that Box uses.
        var lake = Find(edit.Html, "<td>lake</td>(?:(?!</tr>).)*DeletePhoto.aspx\\?itemid=(\\d+)");
        var delete = await site.Admin.Get("admin/DeletePhoto.aspx?itemid=" + lake);
        await site.Admin.Post(delete, "Button1");
        Assert.DoesNotContain("lake", (await site.Admin.Get(url)).Html);

        // Once the group is approved, its cover appears in the public album. The titled crop
        // picture stays off the detail page until it is approved as well.
        await Approve("春游");
        var album = await site.NewClient().Get($"portal/default.aspx?tabid=6&photocatid={catid}");
        Assert.Contains("春游", album.Html);
        Assert.Contains(thumb, album.Html);
        var visitor = site.NewClient();
        // A postback of the public tab with no event target must still render the cover.
        Assert.Contains(thumb, (await visitor.PostBack(await visitor.Get("portal/default.aspx?tabid=6"), "", "")).Html);
        var detail = "portal/" + Find(album.Html, "href='(Photo_Detail.aspx\\?itemid=" + itemid + "&[^']*)'><img src='" + thumb);
        var photos = await site.NewClient().Get(detail);
        Assert.Contains("<p>春游</p>", photos.Html);
        Assert.DoesNotContain("裁剪图", photos.Html);
        await Approve("裁剪图");
        photos = await site.NewClient().Get(detail);
        Assert.Contains("<p>裁剪图</p>", photos.Html);
        var picture = Find(photos.Html, "<img src='(/uploads/[^']+)' alt=\"\" /><p>裁剪图<");
        Assert.Equal(System.Net.HttpStatusCode.OK, (await site.NewClient().Get(picture)).Status);
    }

    [Fact]
    public async Task PowerUserApprovesPendingPhotosAndDeletesOthers()
    {
        var (mid, catid) = await NewAlbum("相册乙");
        await NewGroup(mid, catid, "待审甲");
        await NewGroup(mid, catid, "待审乙");
        await Approve("待审甲");
        var review = await site.Admin.Get("admin/Shenhephoto.aspx");
        // Button2 acts on the ticked group. Afterwards neither group is pending, and only the
        // approved one is public.
        review = await site.Admin.Post(review, P + "Button2", (Box(review, "待审乙"), "on"));
        Assert.DoesNotContain("待审甲", review.Html);
        Assert.DoesNotContain("待审乙", review.Html);
        var album = await site.NewClient().Get($"portal/default.aspx?tabid=6&photocatid={catid}");
        Assert.Contains("待审甲", album.Html);
        Assert.DoesNotContain("待审乙", album.Html);
    }

    [Fact]
    public async Task AdminGeneratesTheSlideshowAndBulkDeletesPhotos()
    {
        var (mid, catid) = await NewAlbum("相册丙");
        // The title contains markup. Because the review page shows it escaped, Approve has to look
        // it up in its escaped form.
        await NewGroup(mid, catid, "幻灯<b>丙</b>");
        await NewGroup(mid, catid, "幻灯甲");
        await NewGroup(mid, catid, "幻灯乙");
        await Approve("幻灯甲", "幻灯乙", "幻灯&lt;b&gt;丙&lt;/b&gt;");

        var list = await site.Admin.Get("admin/Module_Mgr_Photo.aspx");
        list = await site.Admin.PostBack(list, P + "ddl_cat", "", (P + "ddl_cat", catid));
        // Collects every photo id of the category in page order, joined into the comma list that
        // hf_ids takes.
        var ids = string.Join(",", Regex.Matches(list.Html, "name=\"hf_ids\" value='(\\d+)'").Select(m => m.Groups[1].Value));
        Assert.Contains("幻灯乙", list.Html);
        // Generating with no ids selected is refused.
        Assert.Contains("请选择图片", (await site.Admin.Post(list, P + "btnGen")).Html);
        await site.Admin.Post(list, P + "btnGen", ("hf_ids", ids));
        // The slideshow is written as the static file focus.html, read here by a visitor.
        var focus = await site.NewClient().Get("portal/focus.html");
        Assert.Contains("幻灯甲", focus.Html);
        Assert.Contains(">幻灯&lt;b&gt;丙&lt;/b&gt;</div>", focus.Html);
        Assert.Contains("<td>幻灯&lt;b&gt;丙&lt;/b&gt;</td>", list.Html);
        Assert.Contains("Photo_Detail.aspx?itemid=" + ids.Split(',')[0], focus.Html);
        // The second listed photo's detail page links to the first.
        var slide = await site.NewClient().Get("portal/" + Find(focus.Html, "href='\\.\\./portal/(Photo_Detail.aspx\\?itemid=" + ids.Split(',')[1] + "&[^']*)'"));
        Assert.Contains("<p>幻灯甲</p>", slide.Html);
        Assert.Contains("Photo_Detail.aspx?itemid=" + ids.Split(',')[0] + "&amp;", slide.Html);

        var album = $"portal/default.aspx?tabid=6&photocatid={catid}";
        Assert.Contains("幻灯乙", (await site.NewClient().Get(album)).Html);
        // A bulk delete with the same id list removes the photos from the admin list and from the
        // public album.
        list = await site.Admin.Post(list, P + "btn_del", ("hf_ids", ids));
        Assert.Contains("操作成功", list.Html);
        Assert.DoesNotContain("幻灯乙", list.Html);
        Assert.DoesNotContain("幻灯乙", (await site.NewClient().Get(album)).Html);
    }

    [Fact]
    public async Task AFileThatIsNotAPictureIsRefused()
    {
        // Group 1 and category 1 are fixed because only the file-type check is under test.
        var page = await site.Admin.Get("UploadImgWithThum.aspx?groupid=1&catid=1");
        page = await site.Admin.Upload(page, "Button1", "f", "notes.txt", "hello"u8.ToArray());
        Assert.Contains("仅支持jpg或者png格式", page.Html);
    }
}
