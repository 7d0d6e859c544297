/*
 * Drives the forum admin pages and two pages that redirect off-site, using the shared site's
 * signed-in admin client and reading row ids and postback targets out of the returned HTML with
 * regular expressions. The forum test creates a section and then a board inside it, edits both,
 * and deletes the board before its section, checking that the sample section is still listed. The
 * sample-data removal test starts its own site so that the shared one keeps the data other tests
 * read.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class ForumSettingsTests
{
    /// <summary>
    /// Prefix that WebForms gives to controls inside the master page's content placeholder; posted
    /// field names and postback targets must carry it.
    /// </summary>
    const string C = "ctl00$ContentPlaceHolder1$";
    readonly SiteFixture site;
    public ForumSettingsTests(SiteFixture site) { this.site = site; }

    /// <summary>
    /// Returns the first table row whose markup contains the text. Singleline lets the lazy .*?
    /// cross line breaks, and First throws when no row matches, which fails the test.
    /// </summary>
    static string Row(WebPage list, string text) =>
        Regex.Matches(list.Html, "<tr>.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).First(r => r.Contains(text));

    // Clicks the grid's delete link on the row that shows the given text.
    Task<WebPage> DeleteRow(WebPage list, string text) =>
        site.Admin.PostBack(list, C + "GridView1", Regex.Match(Row(list, text), "Delete\\$\\d+").Value);

    [Fact]
    public async Task PowerUserManagesForumSectionsAndBoards()
    {
        var page = await site.Admin.Get("admin/EditForums_memuBig.aspx");
        page = await site.Admin.Post(page, C + "btnSubmit", (C + "menuname", "技术交流区"), (C + "intro", "开发讨论"), (C + "orderid", "5"));
        Assert.Contains("技术交流区", page.Html);
        // The id is read from the edit link in the new section's row. It is then used to reopen
        // the section for editing and, below, as the section the board is filed under.
        var bigid = Regex.Match(Row(page, "技术交流区"), "bigid=(\\d+)").Groups[1].Value;
        page = await site.Admin.Get($"admin/EditForums_memuBig.aspx?bigid={bigid}");
        Assert.Contains("开发讨论", page.Html);
        page = await site.Admin.Post(page, C + "btnSubmit", (C + "menuname", "开发交流区"));
        Assert.Contains("开发交流区", page.Html);

        page = await site.Admin.Get("admin/EditForums_MenuSmall.aspx");
        page = await site.Admin.Post(page, C + "btnSubmit", (C + "ddlBigId", bigid), (C + "menuname", "C#版"),
            (C + "bordernames", "admin"), (C + "orderid", "1"), (C + "bold", "on"), (C + "color", "#ff0000"), (C + "authRoles$3", "on"));
        // The board list writes bold and colour as an inline style and shows section, moderator
        // and order in fixed cells, so the whole cell run is matched.
        Assert.Contains("开发交流区</td><td><span style=\"  font-weight:bold; color:#ff0000;\">C#版</span></td><td>admin</td><td>1</td>", page.Html);
        var smallid = Regex.Match(Row(page, "C#版"), "smallid=(\\d+)").Groups[1].Value;
        page = await site.Admin.Get($"admin/EditForums_MenuSmall.aspx?smallid={smallid}");
        // Reopening the board confirms the bold flag was stored, because the bold checkbox is
        // rendered checked.
        Assert.Contains("checked=\"checked\"", Regex.Match(page.Html, "<input[^>]*bold[^>]*>").Value);
        page = await site.Admin.Post(page, C + "btnSubmit", (C + "menuname", "C#与.NET"), (C + "cb_isshow", ""));
        Assert.Contains("C#与.NET</span></td><td>admin</td><td>0</td>", page.Html);

        // The board is deleted first, then its section from the separate section page.
        page = await DeleteRow(page, "C#与.NET");
        Assert.DoesNotContain("C#与.NET", page.Html);
        page = await site.Admin.Get("admin/EditForums_ManageMenuBig.aspx");
        page = await DeleteRow(page, "开发交流区");
        Assert.DoesNotContain("开发交流区", page.Html);
        Assert.Contains("综合讨论区", page.Html);
    }

    [Fact]
    public async Task SettingToolAndConfigEmailGoToTheVendorSite()
    {
        foreach (var path in new[] { "admin/Setting_Tool.aspx", "admin/Config_Email.aspx" })
        {
            var page = await site.Admin.Get(path);
            // Only the start of the final Location is compared, for both pages.
            Assert.StartsWith("http://www.cmsvendor.example", page.Location);
        }
    }

    [Fact]
    public async Task OperatorRemovesTheSampleData()
    {
        // A site of its own: the other tests read the sample data.
        var own = new SiteFixture();
        await own.InitializeAsync();
        try
        {
            // This client never signs in. It still opens the sample-data page, using the link read
            // from the admin home page.
            var client = own.NewClient();
            Assert.Contains("网上调查", (await client.Get("portal/default.aspx?tabid=1")).Html);
            var home = await own.Admin.Get("admin/default.aspx");
            // The link is written relative to admin/, so the captured group drops the ../ and is
            // requested from the site root.
            var page = await client.Get(System.Text.RegularExpressions.Regex.Match(home.Html, "href=\"\\.\\./(DeleteSampleData.aspx)\"").Groups[1].Value);
            await client.Post(page, "Button1");
            home = await client.Get("");
            Assert.Equal(System.Net.HttpStatusCode.OK, home.Status);
            Assert.DoesNotContain("网上调查", home.Html);
            Assert.DoesNotContain("欢迎访问企业门户", home.Html);
            Assert.DoesNotContain("新闻中心", home.Html);
        }
        finally
        {
            // Runs in finally so that the separate site's process and folder are removed even when
            // an assertion fails.
            await own.DisposeAsync();
        }
    }
}
