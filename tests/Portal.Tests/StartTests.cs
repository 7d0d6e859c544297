/*
 * Tests for install, the home page, sign-in, password recovery and the profile page, each run
 * against the shared site fixture. Most use a fresh client, so cookies and session start empty,
 * while edits that need rights go through the fixture's admin client. The password test changes
 * the admin password and then changes it back. The install test removes the install lock only
 * inside a try block that writes the lock back.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class StartTests
{
    readonly SiteFixture site;
    public StartTests(SiteFixture site) { this.site = site; }

    [Fact]
    public async Task InstallIsRefusedWhileLockedOrWithAnEmptyField()
    {
        var client = site.NewClient();
        var page = await client.Get("install/default.aspx");
        // The page from the first GET is reused for every post, so each submission carries the
        // same form state; the empty password must trigger the server's validation message.
        var empty = await client.Post(page, "Button1", ("svr", "127.0.0.1," + site.SqlPort), ("pwd", ""));
        Assert.Contains("参数无法为空", empty.Html);
        // While lock.txt exists, the installer refuses to run even with every field filled in.
        var again = await client.Post(page, "Button1", ("svr", "127.0.0.1," + site.SqlPort), ("pwd", "sa"));
        Assert.Contains("请先删除install下的lock.txt文件", again.Html);
        var lockFile = Path.Combine(site.Site, "install", "lock.txt");
        File.Delete(lockFile);
        // The finally block writes the lock back whatever the asserts do, so later runs still find
        // the installer locked.
        try
        {
            // Naming master as the database makes creation fail, and a failed install must not
            // leave a lock file behind.
            var failed = await client.Post(page, "Button1", ("svr", "127.0.0.1," + site.SqlPort), ("db", "master"), ("pwd", "sa"));
            Assert.Contains("系统无法创建数据库", failed.Html);
            Assert.False(File.Exists(lockFile));
        }
        finally { File.WriteAllText(lockFile, "1"); }
    }

    [Fact]
    public async Task VisitorOpensTheHomePage()
    {
        using var http = new HttpClient();
        // The login page must declare UTF-8 as the charset in its Content-Type header.
        Assert.Equal("utf-8", (await http.GetAsync(site.BaseUrl + "login.aspx")).Content.Headers.ContentType.CharSet);
        // A news module on the home tab reads its tab from the module, not from the address.
        const string P = "ctl00$ContentPlaceHolder1$";
        var layout = await site.Admin.Get("admin/Tablayout.aspx?tabid=1");
        layout = await site.Admin.Post(layout, P + "AddModuleBtn", (P + "moduleType", "2"), (P + "moduleTitle", "首页新闻块"), (P + "modulePanename", "ContentPanel"));
        // The empty path requests the site root, which must redirect to the portal home page; Url
        // is the final address after the redirects.
        var page = await site.NewClient().Get("");
        Assert.EndsWith("/portal/homepage_default.aspx", page.Url);
        Assert.Contains("default.aspx?tabid=", page.Html);
        Assert.Contains("首页新闻块", page.Html);
        // The module id is read from the layout page returned by the add. The module is then
        // deleted with the content pane's delete image button, so the home tab is left as it was.
        var mid = Regex.Match(layout.Html, "value=\"(\\d+)\">首页新闻块<").Groups[1].Value;
        await site.Admin.Post(layout, null, (P + "ContentPanel", mid), (P + "ContentDeleteBtn.x", "1"), (P + "ContentDeleteBtn.y", "1"));
        Assert.DoesNotContain("首页新闻块", (await site.NewClient().Get("")).Html);
    }

    [Fact]
    public async Task UserSignsInAndOutAndIsDeniedWithoutRights()
    {
        var client = site.NewClient();
        var login = await client.Get("login.aspx");
        // Both attempts post from the same login page: the wrong password shows the error and the
        // right one does not.
        var wrong = await client.Post(login, "Button1", ("txt_username", "admin"), ("txt_pwd", "bad"));
        Assert.Contains("用户名或者密码错误", wrong.Html);
        var ok = await client.Post(login, "Button1", ("txt_username", "admin"), ("txt_pwd", "123456"));
        Assert.DoesNotContain("用户名或者密码错误", ok.Html);
        Assert.Contains("admin", (await client.Get("MyProfile.aspx")).Html);
        // Logging out redirects to the portal home page. After that, the same client is sent to
        // the access denied page when it asks for an admin page.
        var outPage = await client.Get("logout.aspx");
        Assert.EndsWith("/portal/homepage_default.aspx", outPage.Url);
        var denied = await client.Get("admin/Tabs.aspx");
        Assert.Contains("accessdeny.aspx", denied.Url);
    }

    [Fact]
    public async Task UserResetsAForgottenPasswordByMail()
    {
        // The password is changed and then changed back, so the account ends with the password
        // other tests sign in with.
        foreach (var (from, to) in new[] { ("123456", "654321"), ("654321", "123456") })
        {
            var client = site.NewClient();
            var page = await client.Get("getpassword.aspx");
            page = await client.Post(page, "btn_getpassword", ("myemail", "admin@localhost"));
            Assert.Contains("系统已经把账户发送到您的邮件里", page.Html);
            // Poll rereads the mail log until a reset link appears. It takes the last match, so a
            // link from the earlier round is not reused. The mail may write the link with &amp;.
            var link = await Poll(() => Regex.Matches(site.MailLog(), @"chagepwd\.aspx\?uid=\d+(&|&amp;)code=\w+").LastOrDefault()?.Value);
            // The mail must carry the link as an absolute address under this host and port.
            Assert.Contains("http://127.0.0.1:8080/" + link, site.MailLog());
            var change = await client.Get(link.Replace("&amp;", "&"));
            change = await client.Post(change, "btn_submit", ("pwd", to));
            Assert.Contains("修改成功", change.Html);
            var signedIn = await site.SignIn("admin", to);
            Assert.Contains("admin", (await signedIn.Get("MyProfile.aspx")).Html);
        }
        WebPage wrong = null;
        // Eight failed submissions are made with an unknown user and code, each from a new client
        // with no cookies. The last response must show the too-many-failures message, so the
        // lockout has to hold without any session cookie.
        for (int i = 0; i < 8; i++)
        {
            var client = site.NewClient();
            wrong = await client.Post(await client.Get("chagepwd.aspx?uid=999999&code=0"), "btn_submit", ("pwd", "abc"));
        }
        Assert.Contains("你多次修改失败", wrong.Html);
    }

    [Fact]
    public async Task UserEditsTheOwnProfile()
    {
        var anonymous = await site.NewClient().Get("MyProfile.aspx");
        // An anonymous visitor must be redirected to the login page.
        Assert.Contains("login.aspx", anonymous.Url);
        var page = await site.Admin.Get("MyProfile.aspx");
        page = await site.Admin.Post(page, "submit", ("txt_displayname", "系统管理员"), ("tel", "010-1234"));
        Assert.Contains("更新成功", page.Html);
        page = await site.Admin.Get("MyProfile.aspx");
        Assert.Contains("010-1234", page.Html);
        Assert.Contains("系统管理员", page.Html);
    }

    /// <summary>
    /// Tries 50 times at 200 millisecond intervals, about ten seconds in all. On failure it throws
    /// with the whole mail log in the message.
    /// </summary>
    async Task<string> Poll(Func<string> read)
    {
        for (int i = 0; i < 50; i++)
        {
            var value = read();
            if (value != null) return value;
            await Task.Delay(200);
        }
        throw new Exception("no mail arrived: " + site.MailLog());
    }
}
