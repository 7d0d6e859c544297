/*
 * Provides the single running site shared by the site collection. Parallel test runs are turned
 * off for the assembly, so tests use the site one at a time. InitializeAsync builds the site in a
 * temp folder and starts ./run, then installs and signs in; DisposeAsync kills the process tree
 * and deletes the folder. A test that needs its own site creates a SiteFixture and calls both
 * methods itself.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Portal.Tests;

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }

/// <summary>
/// Starts the site with ./run on free local ports, on a fresh copy of out/site and an empty data folder,
/// installs it through the installer page and signs in as admin.
/// </summary>
public class SiteFixture : IAsyncLifetime
{
    public static readonly string Root = FindRoot();
    public string BaseUrl { get; private set; }
    public int SqlPort { get; private set; }
    public string Out { get; private set; }
    public string Site => Path.Combine(Out, "site");
    public WebFormsClient Admin { get; private set; }
    /// <summary>
    /// The ./run process, killed together with its child processes on dispose.
    /// </summary>
    Process run;

    public WebFormsClient NewClient() => new WebFormsClient(BaseUrl);

    /// <summary>The mail the SMTP sink received, headers as sent and base64 bodies decoded.</summary>
    public string MailLog()
    {
        var text = new System.Text.StringBuilder();
        // mail.log is split into messages on the sink's separator.
        foreach (var message in File.ReadAllText(Path.Combine(Out, "mail.log")).Split("MESSAGE FOLLOWS"))
        {
            // Lines logged as byte literals lose the leading b' and the trailing character; for
            // example b'Subject: x' becomes Subject: x.
            var lines = message.Split('\n').Select(l => l.Trim()).Select(l => l.StartsWith("b'") ? l[2..^1] : l).ToList();
            // The first empty line ends the headers. If there is none, the whole message is kept
            // as headers.
            int body = lines.IndexOf("");
            bool base64 = lines.Contains("Content-Transfer-Encoding: base64");
            text.AppendLine(string.Join("\n", lines.Take(body < 0 ? lines.Count : body)));
            if (body >= 0)
                text.AppendLine(base64 ? System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(lines.Skip(body + 1).TakeWhile(l => !l.StartsWith("----")))))
                                       : string.Join("\n", lines.Skip(body + 1)));
        }
        return text.ToString();
    }

    public async Task InitializeAsync()
    {
        // A random 8-character suffix gives each fixture its own folder.
        Out = Path.Combine(Path.GetTempPath(), "portal-tests-" + Guid.NewGuid().ToString("N")[..8]);
        CopyDir(Path.Combine(Root, "out", "site"), Site);
        // web.config and the app_data XML files from web/ overwrite the built copies. lock.txt is
        // then removed so the installer page will run.
        foreach (var f in new[] { "web.config" }.Concat(Directory.GetFiles(Path.Combine(Root, "web", "app_data"), "*.xml").Select(Path.GetFileName).Select(n => "app_data/" + n)))
            File.Copy(Path.Combine(Root, "web", f), Path.Combine(Site, f), true);
        File.Delete(Path.Combine(Site, "install", "lock.txt"));
        // The SQL server takes the next port, so a base of 31000 means SQL on 31001; FreePorts
        // checks four consecutive ports.
        int port = FreePorts();
        SqlPort = port + 1;
        BaseUrl = $"http://127.0.0.1:{port}/";
        var psi = new ProcessStartInfo("bash", Path.Combine(Root, "run")) { RedirectStandardOutput = true, RedirectStandardError = true };
        psi.Environment["PORT"] = port.ToString();
        psi.Environment["OUT"] = Out;
        psi.Environment["NOBUILD"] = "1";
        run = Process.Start(psi);
        // Stderr is drained into an empty handler so the pipe cannot fill and block the process.
        run.ErrorDataReceived += (_, _) => { };
        run.BeginErrorReadLine();
        string line;
        // Reads stdout until a line starting with Portal: appears; reaching the end of stdout
        // first means the script exited.
        while ((line = await run.StandardOutput.ReadLineAsync()) != null && !line.StartsWith("Portal:")) { }
        if (line == null) throw new Exception("./run stopped before the site was up");

        var install = NewClient();
        var page = await install.Get("install/default.aspx");
        // Writing web.config restarts the application: the installer's own response may never come back,
        // so the install is seen done by its lock file, and the site by its login page.
        var post = install.Post(page, "Button1", ("svr", "127.0.0.1," + SqlPort), ("db", "portal"), ("uid", "sa"), ("pwd", "sa"));
        var lockFile = Path.Combine(Site, "install", "lock.txt");
        while (!File.Exists(lockFile))
        {
            // If the post has finished and there is still no lock file, the install failed. The
            // error reports the exception or the page the installer returned.
            if (post.IsCompleted && !File.Exists(lockFile)) throw new Exception("install failed: " + (post.IsFaulted ? post.Exception.ToString() : post.Result.Html));
            await Task.Delay(500);
        }
        // Observes the exception of the abandoned post so that a late failure is not left
        // unobserved.
        _ = post.ContinueWith(t => t.Exception);
        for (int i = 0; ; i++)
        {
            // Uses a client with a 30 second timeout. Exceptions are retried after a second for i
            // from 0 to 9, and the one at i = 10 propagates; a non-OK reply retries at once.
            try { if ((await new WebFormsClient(BaseUrl, 30).Get("login.aspx")).Status == HttpStatusCode.OK) break; }
            catch (Exception) when (i < 10) { await Task.Delay(1000); }
        }
        // The old application may still answer for a moment, without the installed connection string.
        for (int i = 0; ; i++)
        {
            // Signs in afresh until the profile page no longer redirects to login. It gives up
            // after 31 tries and keeps the last client.
            Admin = await SignIn("admin", "123456");
            if (!(await Admin.Get("MyProfile.aspx")).Url.Contains("login.aspx") || i == 30) break;
            await Task.Delay(1000);
        }
    }

    public async Task<WebFormsClient> SignIn(string user, string password)
    {
        var client = NewClient();
        var page = await client.Get("login.aspx");
        await client.Post(page, "Button1", ("txt_username", user), ("txt_pwd", password));
        return client;
    }

    public Task DisposeAsync()
    {
        // Each cleanup step swallows its own errors.
        try { run?.Kill(true); run?.WaitForExit(10000); } catch { }
        try { Directory.Delete(Out, true); } catch { }
        return Task.CompletedTask;
    }

    static int FreePorts()
    {
        var rnd = new Random();
        while (true)
        {
            // Draws a base from 20000 to 59999 and keeps it only if it and the next three ports
            // all bind.
            int p = rnd.Next(20000, 60000);
            if (Enumerable.Range(p, 4).All(Free)) return p;
        }
    }

    static bool Free(int port)
    {
        // A port counts as free if a loopback listener can start on it.
        try { var l = new TcpListener(IPAddress.Loopback, port); l.Start(); l.Stop(); return true; } catch { return false; }
    }

    static void CopyDir(string from, string to)
    {
        // Target paths are made by replacing the source prefix. The target root is created even
        // when the source has no subfolders.
        foreach (var d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(d.Replace(from, to));
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) File.Copy(f, f.Replace(from, to), true);
    }

    static string FindRoot()
    {
        // Walks up from the test binary to the folder that holds Portal.csproj. If none is found,
        // GetDirectoryName eventually returns null and Path.Combine throws.
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Portal.csproj"))) dir = Path.GetDirectoryName(dir);
        return dir;
    }
}
