/*
 * End-to-end tests that drive the portal's admin pages through a signed-in WebFormsClient and
 * check the effect on the anonymous front end. Each test instance first waits for the site to
 * answer and signs in. Each test then builds its own tab or module, so tests do not depend on one
 * another's content. Small helpers post the WebForms controls of the content placeholder and read
 * tab ids, module ids and pane contents back out of the returned HTML with regular expressions.
 * Tests that restart the application or switch the theme wait for the front end to answer again
 * before asserting.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

/// <summary>Tabs, module layout, module types, the HTML module, admin home and the admin masters.</summary>
[Collection("site")]
public class SiteStructureTests : IAsyncLifetime
{
    /// <summary>
    /// Prefix WebForms gives to the names of controls inside the master page's ContentPlaceHolder1;
    /// posted field names must carry it to reach those controls.
    /// </summary>
    const string Cp = "ctl00$ContentPlaceHolder1$";
    readonly SiteFixture site;
    /// <summary>
    /// Assigned in InitializeAsync, so it is null until xUnit has run that method for the test
    /// instance.
    /// </summary>
    WebFormsClient admin;

    public SiteStructureTests(SiteFixture site) => this.site = site;

    /// <summary>The front end once the application answers (a request sent while it restarts gets no answer).</summary>
    async Task<string> FrontWhenUp()
    {
        // Each attempt may take up to 15 seconds; a timeout raises TaskCanceledException, which
        // the catch below swallows until the last attempt.
        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
        // Attempts 0 to 30 are made two seconds apart. The attempt with i equal to 30 returns its
        // body even when the status is an error, and a timeout on that attempt propagates instead
        // of looping again. Failures other than a timeout, such as a refused connection, are not
        // caught and end the loop at once.
        for (int i = 0; ; i++)
        {
            try
            {
                var res = await http.GetAsync(site.BaseUrl + "portal/default.aspx");
                if (res.IsSuccessStatusCode || i == 30) return await res.Content.ReadAsStringAsync();
            }
            catch (TaskCanceledException) when (i < 30) { }
            await Task.Delay(2000);
        }
    }

    async Task<string> FrontAfterRestart()
    {
        // The fixed three-second pause comes before any polling, so the first request is sent only
        // after the post that triggered the restart has had time to act.
        await Task.Delay(3000);
        return await FrontWhenUp();
    }

    /// <summary>
    /// xUnit calls this before each test on a fresh instance, so every test gets its own signed-in
    /// admin client with its own cookies.
    /// </summary>
    public async Task InitializeAsync()
    {
        await FrontWhenUp();
        admin = await site.SignIn("admin", "123456");
    }

    public Task DisposeAsync() => Task.CompletedTask;

    async Task<string> NewTab(string name)
    {
        var page = await admin.Get("admin/AddEditTab.aspx");
        // The tab is saved with order 90. The returned page lists the tabs, and the new id is read
        // from the edit link whose text is exactly the name; if no such link is found the id comes
        // back as an empty string. The name goes into the pattern unescaped, so it must not
        // contain regex metacharacters.
        page = await admin.Post(page, Cp + "insert", (Cp + "tabname", name), (Cp + "taborder", "90"));
        return Regex.Match(page.Html, "AddEditTab.aspx\\?tabid=(\\d+)'>" + name + "<").Groups[1].Value;
    }

    /// <summary>
    /// Singleline lets the lazy match run across line breaks, from the pane's select tag to the
    /// first option with exactly that text, and return that option's numeric value, the module id
    /// the designer's buttons act on.
    /// </summary>
    static string Option(WebPage page, string pane, string text) =>
        Regex.Match(page.Html, "name=\"" + Regex.Escape(Cp + pane) + "\".*?<option[^>]*value=\"(\\d+)\">" + text + "</option>", RegexOptions.Singleline).Groups[1].Value;

    /// <summary>
    /// Returns the raw inner HTML of the pane's select, so order checks compare the positions of
    /// module titles inside one pane.
    /// </summary>
    static string Pane(WebPage page, string pane) =>
        Regex.Match(page.Html, "name=\"" + Regex.Escape(Cp + pane) + "\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value;

    /// <summary>
    /// This helper always uses module type 1; the returned page is the layout page again, with the
    /// new module listed in the pane's select.
    /// </summary>
    Task<WebPage> AddModule(WebPage page, string title, string pane) =>
        admin.Post(page, Cp + "AddModuleBtn", (Cp + "moduleType", "1"), (Cp + "moduleTitle", title), (Cp + "modulePanename", pane));

    /// <summary>
    /// An image button posts its click as name.x and name.y coordinates rather than as a name/value
    /// pair, so no button is passed to Post. The pane's select is set to the module id so the
    /// server knows which module the button acts on.
    /// </summary>
    Task<WebPage> Click(WebPage page, string imageButton, string pane, string moduleId) =>
        admin.Post(page, null, (Cp + pane, moduleId), (Cp + imageButton + ".x", "1"), (Cp + imageButton + ".y", "1"));

    /// <summary>
    /// A fresh client without cookies shows the navigation an anonymous visitor sees; the result is
    /// the inner HTML of the first nav list, or an empty string if there is none.
    /// </summary>
    async Task<string> Nav() =>
        Regex.Match((await site.NewClient().Get("portal/default.aspx")).Html, "<ul class=\"nav\">(.*?)</ul>", RegexOptions.Singleline).Groups[1].Value;

    [Fact]
    public async Task AdminAddsEditsReordersDeletesTabsAndRestartsTheApp()
    {
        var id = await NewTab("结构测试页");
        Assert.Contains("结构测试页", await Nav());

        var page = await admin.Get("admin/AddEditTab.aspx?tabid=" + id);
        Assert.Contains("value=\"结构测试页\"", page.Html);
        // Posting insert on the edit page of an existing tab saves that tab under the new name.
        page = await admin.Post(page, Cp + "insert", (Cp + "tabname", "结构测试页二"));
        var nav = await Nav();
        // Before reordering, the renamed tab still sorts after the home tab.
        Assert.True(nav.IndexOf("首页") < nav.IndexOf("结构测试页二"));

        // Sending only this tab's id in hf_ids puts it first, and the next navigation check
        // expects it ahead of the home tab.
        page = await admin.Post(page, Cp + "btn_updateorder_click", ("hf_ids", id));
        nav = await Nav();
        Assert.True(nav.IndexOf("结构测试页二") < nav.IndexOf("首页"));

        page = await admin.Get("admin/Tabs.aspx");
        page = await admin.Post(page, Cp + "Delete", ("hf_ids", id));
        Assert.DoesNotContain("结构测试页二", await Nav());

        // The restart button is raised as a postback with an empty event argument. The assertion
        // below then reads web.config straight from the site folder and requires a non-empty
        // restartapp setting.
        page = await admin.PostBack(await admin.Get("admin/Tabs.aspx"), Cp + "btn_restart", "");
        Assert.Equal(HttpStatusCode.OK, page.Status);
        await FrontAfterRestart();
        Assert.Matches("key=\"restartapp\" value=\"[^\"]+\"", File.ReadAllText(Path.Combine(site.Site, "web.config")));
        // The admin client still reaches the tab list after the restart, so its sign-in survived
        // the restart.
        Assert.Contains("AddEditTab.aspx?tabid=", (await admin.Get("admin/Tabs.aspx")).Html);
    }

    [Fact]
    public async Task DesignerPlacesMovesRenamesAndDeletesModules()
    {
        var tab = await NewTab("布局测试页");
        var page = await admin.Get("admin/Tablayout.aspx?tabid=" + tab);
        page = await AddModule(page, "左块", "LeftPanel");
        page = await AddModule(page, "中块甲", "ContentPanel");
        page = await AddModule(page, "中块乙", "ContentPanel");
        page = await AddModule(page, "右块", "RightPanel");
        // a and b are the ids of the two content modules, read from the layout page after all four
        // additions.
        string a = Option(page, "ContentPanel", "中块甲"), b = Option(page, "ContentPanel", "中块乙");

        // Moving b up once places it above a, and moving it down again restores the order. Moving
        // a right then takes it out of the content pane.
        page = await Click(page, "ContentUpBtn", "ContentPanel", b);
        Assert.True(Pane(page, "ContentPanel").IndexOf("中块乙") < Pane(page, "ContentPanel").IndexOf("中块甲"));
        page = await Click(page, "ContentDownBtn", "ContentPanel", b);
        Assert.True(Pane(page, "ContentPanel").IndexOf("中块甲") < Pane(page, "ContentPanel").IndexOf("中块乙"));
        page = await Click(page, "ContentRightBtn", "ContentPanel", a);
        Assert.Contains("中块甲", Pane(page, "RightPanel"));

        // The returned Url names the settings page, so the edit button answered with a redirect
        // that Send followed.
        page = await Click(page, "ContentEditBtn", "ContentPanel", b);
        Assert.Contains("ModuleSettings.aspx", page.Url);
        // Saving the settings form comes back to a page listing the content pane, where b now
        // shows its new title.
        page = await admin.Post(page, Cp + "Button1", (Cp + "modulename", "改名块"));
        Assert.Contains("改名块", Pane(page, "ContentPanel"));

        page = await Click(page, "RightDeleteBtn", "RightPanel", Option(page, "RightPanel", "右块"));
        Assert.DoesNotContain("右块", Pane(page, "RightPanel"));

        // On the front page the renamed module in the content pane must sit between the left
        // module and a, which now lives in the right pane.
        var html = (await site.NewClient().Get("portal/default.aspx?tabid=" + tab)).Html;
        Assert.DoesNotContain("右块", html);
        Assert.True(html.IndexOf("左块") < html.IndexOf("改名块") && html.IndexOf("改名块") < html.IndexOf("中块甲"));
    }

    [Fact]
    public async Task EditorWritesHtmlModuleContentAndDeletesTheModule()
    {
        var tab = await NewTab("HTML测试页");
        var page = await AddModule(await admin.Get("admin/Tablayout.aspx?tabid=" + tab), "HTML块", "ContentPanel");
        var mid = Option(page, "ContentPanel", "HTML块");
        var front = "portal/default.aspx?tabid=" + tab;
        // The admin client is expected to see the module's edit link on the front page.
        Assert.Contains("EditHtml.aspx?mid=" + mid, (await admin.Get(front)).Html);

        page = await admin.Get("admin/EditHtml.aspx?mid=" + mid + "&tabid=" + tab);
        // The editor's field is found by its $content suffix. With isservercode set to 0 the text
        // is stored as literal HTML, which the front page must echo unchanged.
        await admin.Post(page, Cp + "Button1", (page.Field("$content"), "<b>你好，世界</b>"), (Cp + "isservercode", "0"));
        Assert.Contains("<b>你好，世界</b>", (await site.NewClient().Get(front)).Html);

        page = await admin.Get("admin/EditHtml.aspx?mid=" + mid + "&tabid=" + tab);
        Assert.Contains("你好，世界", page.Html);
        // With isservercode set to 1 the same field is run as a server expression, and the front
        // page shows its result: the navigation with the home tab's title replaced.
        await admin.Post(page, Cp + "Button1", (page.Field("$content"), "GetNav().Replace(\"首页\", \"代码输出\")"), (Cp + "isservercode", "1"));
        Assert.Contains("代码输出", (await site.NewClient().Get(front)).Html);

        page = await admin.Get("admin/EditHtml.aspx?mid=" + mid + "&tabid=" + tab);
        // Button3 on the editor deletes the module, so its title must disappear from the front
        // page.
        await admin.Post(page, Cp + "Button3");
        Assert.DoesNotContain("HTML块", (await site.NewClient().Get(front)).Html);
    }

    [Fact]
    public async Task AdminRegistersAndEditsModuleType()
    {
        const string Dv = Cp + "DetailsView1$";
        var page = await admin.Get("admin/Moduledefinitions.aspx");
        // The DetailsView insert is raised as a postback of its control ctl06, with the new type's
        // fields in ctl01 to ctl05. The new type then appears in the module type list of the
        // layout page.
        page = await admin.PostBack(page, Dv + "ctl06", "", (Dv + "ctl01", "50"), (Dv + "ctl02", "测试模块类型"),
            (Dv + "ctl03", "Test.ascx"), (Dv + "ctl04", "说明"), (Dv + "ctl05", "30"));
        Assert.Contains("测试模块类型", (await admin.Get("admin/Tablayout.aspx?tabid=1")).Html);

        // The tempered pattern cannot cross the end of a table row, so the Edit$ argument comes
        // from the row that holds the new type's name and not from an earlier row.
        var row = Regex.Match(page.Html, "Edit\\$(\\d+)(?:(?!</tr>).)*?测试模块类型", RegexOptions.Singleline).Groups[1].Value;
        page = await admin.PostBack(page, Cp + "GridView1", "Edit$" + row);
        // In edit mode the grid renders a textbox holding the current name. The textbox's
        // generated name and the update button's name are both read from the HTML.
        var name = Regex.Match(page.Html, "value=\"测试模块类型\" name=\"([^\"]+)\"").Groups[1].Value;
        var update = Regex.Match(page.Html, "name=\"([^\"]+)\" value=\"更新\"").Groups[1].Value;
        // The update button is raised as the event target, carrying the new name.
        await admin.PostBack(page, update, "", (name, "测试模块类型二"));
        Assert.Contains("测试模块类型二", (await admin.Get("admin/Tablayout.aspx?tabid=1")).Html);
    }

    [Fact]
    public async Task AdminSwitchesThemeToBlueAndBack()
    {
        var page = await admin.Get("admin/default.aspx");
        // The front end is read through FrontAfterRestart, which pauses and polls until it
        // answers, before the colour is checked; the second switch restores the red theme.
        await admin.Post(page, Cp + "btnblue");
        Assert.Contains("#1b5fa8", await FrontAfterRestart());

        page = await admin.Get("admin/default.aspx");
        await admin.Post(page, Cp + "btnred");
        Assert.Contains("#b22", await FrontAfterRestart());
    }

    [Fact]
    public async Task UsersWithoutRightsAreDeniedAndTrialCheckGoesToVendor()
    {
        var anon = site.NewClient();
        // Each admin page is opened by an anonymous client. Location holds the last redirect
        // target, which must be the access denied page.
        foreach (var path in new[] { "admin/Tabs.aspx", "admin/AddEditTab.aspx", "admin/ajax/SaveTabOrder.aspx", "admin/Tablayout.aspx?tabid=1",
            "admin/ModuleSettings.aspx?mid=1&tabid=1", "admin/Moduledefinitions.aspx", "admin/EditHtml.aspx?mid=1&tabid=1" })
            Assert.EndsWith("/accessdeny.aspx", (await anon.Get(path)).Location);
        // This page redirects away from the site. Send does not follow redirects outside the base
        // address, so Location is that outside address.
        Assert.StartsWith("http://www.cmsvendor.example", (await admin.Get("admin/About_Intro.aspx")).Location);
    }
}
