/*
 * Tests for the user, role and department admin pages, the staff directory, spreadsheet import and
 * the pages gated by the trial check. Every name built here carries the random suffix N, so rows
 * left by earlier runs against the same database do not collide with new ones and assertions match
 * this run's rows. Departments are created through AddDept before users name them. Ids are read
 * back from checkbox values in the rendered lists before rows are edited or deleted.
 */
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Portal.Tests;

[Collection("site")]
public class UsersTests
{
    const string P = "ctl00$ContentPlaceHolder1$";
    /// <summary>
    /// Four digits from 1000 to 9998, drawn once because the field is static, so all tests in the
    /// class share one suffix.
    /// </summary>
    static readonly string N = new Random().Next(1000, 9999).ToString();
    readonly SiteFixture site;
    public UsersTests(SiteFixture site) { this.site = site; }

    [Fact]
    public async Task AdminListsAddsEditsAndDeletesUsers()
    {
        await AddDept("研发部" + N, "1");
        var add = await site.Admin.Get("admin/Users_EditUser.aspx");
        // The image path holds an apostrophe, to check how the edit page escapes it when writing
        // it into script.
        var user = new[] { (P + "username", "wang" + N), (P + "password", "abc123"), (P + "txt_department", "研发部" + N), (P + "image_small", "/uploads/o'neil.png") };
        Assert.Contains("添加成功", (await site.Admin.Post(add, P + "add", user)).Html);
        // Posting the same form again must be refused as a duplicate user name, and the department
        // must appear only once in the redisplayed page.
        var again = await site.Admin.Post(add, P + "add", user);
        Assert.Contains("用户名存在", again.Html);
        Assert.Single(Regex.Matches(again.Html, $"rel=研发部{N}>"));
        var list = await site.Admin.Get("admin/Users_Lists.aspx");
        // The department drop-down posts back as its own event target with the new department
        // chosen, so the list shows only that department's users.
        list = await site.Admin.PostBack(list, P + "ddl_dept", "", (P + "ddl_dept", "研发部" + N));
        // The user id is the value of the row's checkbox, taken from the row whose next cell holds
        // this user name.
        var uid = Regex.Match(list.Html, $@"value=""(\d+)"" /></td><td>wang{N}<").Groups[1].Value;
        Assert.DoesNotContain(">admin<", list.Html);
        var edit = await site.Admin.Get("admin/Users_EditUser.aspx?id=" + uid);
        Assert.Contains("ResetImg('/uploads/o\\u0027neil.png','/uploads/o\\u0027neil.png')", edit.Html);
        Assert.Contains("更新成功", (await site.Admin.Post(edit, P + "update", (P + "txt_displayname", "王工" + N), (P + "cb_issec", "on"))).Html);
        Assert.Matches("cb_issec\"[^>]*checked", (await site.Admin.Get("admin/Users_EditUser.aspx?id=" + uid)).Html);
        // The older edit page uses unprefixed field names, so its fields are posted without P. It
        // is used both to add a second user and to set the manager flag on the first user.
        var older = await site.Admin.Get("admin/EditUser.aspx");
        Assert.Contains("添加成功", (await site.Admin.Post(older, "add", ("username", "zhao" + N), ("email", "zhao@localhost"))).Html);
        // Only cb_ismgr is overridden; every other field is posted as the page rendered it.
        await site.Admin.Post(await site.Admin.Get("admin/EditUser.aspx?id=" + uid), "update", ("cb_ismgr", "on"));
        Assert.Matches("cb_ismgr\"[^>]*checked", (await site.Admin.Get("admin/EditUser.aspx?id=" + uid)).Html);
        var signedIn = await site.SignIn("wang" + N, "abc123");
        Assert.Contains("王工" + N, (await signedIn.Get("MyProfile.aspx")).Html);
        // The post starts from the filtered list, so the result page is the one that must no
        // longer show the user.
        list = await site.Admin.PostBack(list, P + "btn_del", "", ("hf_ids", uid));
        Assert.Contains("操作成功", list.Html);
        Assert.DoesNotContain("wang" + N, list.Html);
    }

    [Fact]
    public async Task AdminAddsAndDeletesRolesAndListsMembers()
    {
        var roles = await site.Admin.Get("admin/Users_Role.aspx");
        roles = await site.Admin.Post(roles, P + "btn_add", (P + "txt_catname", "财务" + N));
        // The new role's id is the checkbox value in the row whose cell holds the role name; \s*
        // allows whitespace between the cells.
        var id = Regex.Match(roles.Html, $@"value=""(\d+)"" />\s*</td><td>财务{N}<").Groups[1].Value;
        roles = await site.Admin.PostBack(roles, P + "lb_delete", "", ("hf_ids", id));
        Assert.DoesNotContain("财务" + N, roles.Html);
        var members = await site.Admin.Get("admin/Users_Query.aspx?t=roles&name=administrators");
        Assert.Contains(">admin<", members.Html);
        await AddDept("销售部" + N, "1");
        await site.Admin.Post(await site.Admin.Get("admin/Users_EditUser.aspx"), P + "add",
            (P + "username", "sun" + N), (P + "txt_department", "销售部" + N));
        // A department query must list that department's members and leave out the admin account.
        members = await site.Admin.Get("admin/Users_Query.aspx?t=dept&name=" + Uri.EscapeDataString("销售部" + N));
        Assert.Contains(">sun" + N + "<", members.Html);
        Assert.DoesNotContain(">admin<", members.Html);
    }

    [Fact]
    public async Task AdminAddsReordersDeletesAndRebuildsDepartments()
    {
        var depts = await AddDept("甲" + N, "9");
        depts = await AddDept("乙" + N, "8");
        // Lower order numbers come first, so 乙 with 8 is listed before 甲 with 9.
        Assert.Matches($"乙{N}[\\s\\S]*甲{N}", depts.Html);
        // Group 1 is 甲's checkbox value and group 2 is the name of the order textbox in the same
        // row. [^\n] keeps the match on one line of markup.
        var row = Regex.Match(depts.Html, $@"value=""(\d+)"" />[^\n]*?>甲{N}</a></td><td><input[^>]*name=""([^""]*)""");
        // Setting 甲's order to 0 and saving moves it ahead of 乙 on a fresh load.
        depts = await site.Admin.PostBack(depts, P + "lb_update_order", "", (row.Groups[2].Value, "0"));
        Assert.Contains("更新成功", depts.Html);
        depts = await site.Admin.Get("admin/Users_Dept.aspx");
        Assert.Matches($"甲{N}[\\s\\S]*乙{N}", depts.Html);
        depts = await site.Admin.PostBack(depts, P + "lb_delete", "", ("hf_ids", row.Groups[1].Value));
        Assert.DoesNotContain("甲" + N, depts.Html);
        // This user names a department that was never added through the department page.
        await site.Admin.Post(await site.Admin.Get("admin/Users_EditUser.aspx"), P + "add", (P + "username", "bing" + N), (P + "txt_department", "丙" + N));
        var reset = await site.Admin.Get("admin/Dept_Reset.aspx");
        // The reset must drop 乙, which no user names, and add 丙, which only a user names.
        Assert.Contains("操作成功", (await site.Admin.Post(reset, "Button2")).Html);
        depts = await site.Admin.Get("admin/Users_Dept.aspx");
        Assert.DoesNotContain("乙" + N, depts.Html);
        Assert.Contains("丙" + N, depts.Html);
    }

    [Fact]
    public async Task StaffBrowseTheDirectoryByDepartmentOfficeOrTitle()
    {
        await AddDept("人事部" + N, "1");
        var page = await site.Admin.Get("admin/Users_EditUser.aspx");
        await site.Admin.Post(page, P + "add", (P + "username", "li" + N), (P + "txt_displayname", "李" + N),
            (P + "txt_department", "人事部" + N), (P + "office", "三楼" + N), (P + "txt_title", "经理" + N));
        var dir = await site.Admin.Get("admin/Dept_User.aspx");
        Assert.Matches($"人事部{N}</td><td>李{N}", dir.Html);
        // The group link's postback target is read from its __doPostBack call, where the quotes
        // are HTML-encoded as &#39;. The grouped view must still list the user but no longer show
        // the office heading row.
        var group = await site.Admin.PostBack(dir, Regex.Match(dir.Html, $@"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">人事部{N}<").Groups[1].Value, "");
        Assert.Matches($"人事部{N}</td><td>李{N}", group.Html);
        Assert.DoesNotContain("<tr><td>办公室</td>", group.Html);
        // Choosing the second and then the third radio item regroups the directory by office and
        // then by title, each time with the user's value heading the row.
        dir = await site.Admin.PostBack(dir, "rbl_types$1", "", ("rbl_types", "office"));
        Assert.Matches($"三楼{N}</td><td>李{N}", dir.Html);
        dir = await site.Admin.PostBack(dir, "rbl_types$2", "", ("rbl_types", "title"));
        Assert.Matches($"经理{N}</td><td>李{N}", dir.Html);
    }

    [Fact]
    public async Task AdminImportsUsersFromAnXlsFile()
    {
        // A workbook in the binary .xls format is built in memory, with a header row and one user
        // row.
        var book = new HSSFWorkbook();
        var sheet = book.CreateSheet("users");
        var rows = new[]
        {
            new[] { "UID", "登录名", "显示名", "员工号", "电话", "传真", "邮件", "职务", "部门", "性别", "公司组织", "自我简介" },
            new[] { "7" + N, "imp" + N, "导入" + N, "S1", "", "", "", "", "导入部", "男", "", "" },
        };
        // A row object is created only when it is missing, so all cells of a row land on the same
        // row.
        for (int r = 0; r < rows.Length; r++)
            for (int c = 0; c < rows[r].Length; c++)
                (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
        var xls = new MemoryStream();
        book.Write(xls);
        var home = await site.Admin.Get("admin/default.aspx");
        // The import page address, with its query string, is taken from the import link on the
        // admin home page.
        var page = await site.Admin.Get("admin/" + Regex.Match(home.Html, "href=\"(Users_Import_Data.aspx[^\"]*)\">导入<").Groups[1].Value);
        // A CSV body sent under an .xls name with the delete option checked must leave existing
        // users alone; the admin account must still be listed as an administrator afterwards.
        await site.Admin.Upload(page, "Button1", "FileUpload1", "users.xls", "UID,登录名\n1,csv"u8.ToArray(), ("cb_del", "on"));
        Assert.Contains(">admin<", (await site.Admin.Get("admin/Users_Query.aspx?t=roles&name=administrators")).Html);
        page = await site.Admin.Upload(page, "Button1", "FileUpload1", "users.xls", xls.ToArray());
        Assert.Contains("操作成功", page.Html);
        Assert.Contains("imp" + N, (await site.Admin.Get("admin/Users_Lists.aspx")).Html);
        // The imported user signs in with the password the test expects every imported account to
        // receive.
        var signedIn = await site.SignIn("imp" + N, "123456");
        Assert.Contains("导入" + N, (await signedIn.Get("MyProfile.aspx")).Html);

        sheet = (book = new HSSFWorkbook()).CreateSheet("users");
        // The second workbook reuses the rows with a new id and login name. It then adds a header
        // cell one column past the end, which leaves an empty column before it; the import must
        // still succeed.
        rows[1][0] = "8" + N;
        rows[1][1] = "gap" + N;
        for (int r = 0; r < rows.Length; r++)
            for (int c = 0; c < rows[r].Length; c++)
                (sheet.GetRow(r) ?? sheet.CreateRow(r)).CreateCell(c).SetCellValue(rows[r][c]);
        sheet.GetRow(0).CreateCell(rows[0].Length + 1).SetCellValue("备注");
        book.Write(xls = new MemoryStream());
        // The import page is loaded again from its URL, so the second upload uses a fresh form.
        page = await site.Admin.Upload(await site.Admin.Get(page.Url), "Button1", "FileUpload1", "users.xls", xls.ToArray());
        Assert.Contains("操作成功", page.Html);
        Assert.Contains("gap" + N, (await site.Admin.Get("admin/Users_Lists.aspx")).Html);
    }

    [Fact]
    public async Task TrialCheckedPagesGoToTheVendor()
    {
        // Each page must redirect to exactly the vendor's root address, with no path.
        foreach (var page in new[] { "EditUser_batch.aspx?uids=1", "Users_SetRight.aspx?id=1", "Imports_Excel_Users.aspx",
            "User_Export_Data.aspx?types=users", "Upload.aspx", "upload2.aspx" })
            Assert.Equal("http://www.cmsvendor.example/", (await site.Admin.Get("admin/" + page)).Location);
    }

    /// <summary>
    /// Returns the department list as it stands after the add, so callers can check order and read
    /// row fields.
    /// </summary>
    async Task<WebPage> AddDept(string name, string order)
    {
        var page = await site.Admin.Get("admin/Users_Dept.aspx");
        return await site.Admin.Post(page, P + "btn_add", (P + "txt_catname", name), (P + "txt_orderid", order));
    }
}
