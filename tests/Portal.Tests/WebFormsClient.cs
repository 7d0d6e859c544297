/*
 * WebFormsClient sends requests with its own cookie store, follows same-site redirects by hand and
 * returns each final response as a WebPage. A form submission starts from the fields scraped out
 * of the last page and replaces any field the caller names. It then adds the clicked button or the
 * postback target and posts to the form's action. This way ViewState and the other hidden fields
 * travel back as a browser would send them. Redirects leaving the base address are returned
 * unfollowed, so tests can check where they point.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Portal.Tests;

/// <summary>A page as the browser got it.</summary>
public class WebPage
{
    /// <summary>
    /// Final address after redirects, or the outside address when a redirect left the site.
    /// </summary>
    public string Url;
    public HttpStatusCode Status;
    public string Html;
    /// <summary>
    /// The last redirect target seen while loading, or null when the response came without any
    /// redirect.
    /// </summary>
    public string Location;

    /// <summary>The name of the first form field whose name ends with the given text.</summary>
    public string Field(string nameEndsWith) =>
        WebFormsClient.Fields(Html).Select(f => f.name).First(n => n.EndsWith(nameEndsWith));
}

/// <summary>A small browser for WebForms pages: keeps cookies, posts forms back, follows redirects.</summary>
public class WebFormsClient
{
    readonly HttpClient http;
    readonly string baseUrl;

    public WebFormsClient(string baseUrl, int timeoutSeconds = 180)
    {
        this.baseUrl = baseUrl;
        // A cookie container per client keeps separate sign-ins apart. Automatic redirects are off
        // so Send can record Location and stop at outside targets.
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
        { Timeout = TimeSpan.FromSeconds(timeoutSeconds) };
    }

    public Task<WebPage> Get(string path) => Send(() => new HttpRequestMessage(HttpMethod.Get, Absolute(path, null)));

    /// <summary>
    /// The button is posted as its name with the value x, which is how a WebForms button click is
    /// recognised. A null button posts none, for image buttons whose coordinates the caller
    /// supplies.
    /// </summary>
    public Task<WebPage> Post(WebPage page, string button, params (string name, string value)[] fields) =>
        Submit(page, button == null ? null : (button, "x"), null, fields);

    /// <summary>
    /// The two hidden fields are appended after the caller's fields, so they override the page's
    /// own __EVENTTARGET and __EVENTARGUMENT.
    /// </summary>
    public Task<WebPage> PostBack(WebPage page, string eventTarget, string eventArgument, params (string name, string value)[] fields) =>
        Submit(page, null, null, fields.Concat(new[] { ("__EVENTTARGET", eventTarget), ("__EVENTARGUMENT", eventArgument ?? "") }).ToArray());

    public Task<WebPage> Upload(WebPage page, string button, string fileField, string fileName, byte[] data, params (string name, string value)[] fields) =>
        Submit(page, (button, "x"), (fileField, fileName, data), fields);

    Task<WebPage> Submit(WebPage page, (string, string)? button, (string field, string name, byte[] data)? file, (string name, string value)[] fields)
    {
        // A caller field removes every scraped field with the same name, so one override replaces
        // all values posted under a repeated name.
        var values = Fields(page.Html).Where(f => !fields.Any(o => o.name == f.name)).ToList();
        values.AddRange(fields);
        if (button != null) values.Add(button.Value);
        var action = Regex.Match(page.Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        // The action is entity-decoded first; a form with no action or an empty one posts back to
        // the current page address.
        var url = Absolute(WebUtility.HtmlDecode(action.Success ? action.Groups[1].Value : ""), page.Url);
        return Send(() =>
        {
            HttpContent content;
            if (file == null)
                content = new FormUrlEncodedContent(values.Select(v => new KeyValuePair<string, string>(v.Item1, v.Item2)));
            else
            {
                var multi = new MultipartFormDataContent();
                foreach (var v in values) multi.Add(new StringContent(v.Item1 == null ? "" : v.Item2, Encoding.UTF8), v.Item1);
                var part = new ByteArrayContent(file.Value.data);
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                // The file part is added last, named after the file input and carrying the given
                // file name.
                multi.Add(part, file.Value.field, file.Value.name);
                content = multi;
            }
            return new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
        });
    }

    async Task<WebPage> Send(Func<HttpRequestMessage> request)
    {
        var req = request();
        string location = null;
        for (int i = 0; ; i++)
        {
            var res = await http.SendAsync(req);
            var html = await res.Content.ReadAsStringAsync();
            // At most ten redirects are followed; an eleventh redirect response is returned as it
            // is.
            if ((int)res.StatusCode is >= 300 and < 400 && res.Headers.Location != null && i < 10)
            {
                // The target is resolved against the request just sent, so relative Location
                // headers work. Every followed redirect is sent as a GET, as a browser does after
                // a posted form.
                location = new Uri(req.RequestUri, res.Headers.Location).ToString();
                if (!location.StartsWith(baseUrl)) return new WebPage { Url = location, Status = res.StatusCode, Html = html, Location = location };
                req = new HttpRequestMessage(HttpMethod.Get, location);
                continue;
            }
            return new WebPage { Url = req.RequestUri.ToString(), Status = res.StatusCode, Html = html, Location = location };
        }
    }

    /// <summary>
    /// Relative paths resolve against the current page or the base address, so the base must end
    /// with a slash: a base ending in /site/ with admin/x gives /site/admin/x.
    /// </summary>
    string Absolute(string path, string current) =>
        new Uri(new Uri(current ?? baseUrl), path).ToString();

    /// <summary>The values a browser would post from the page's form (buttons aside).</summary>
    public static List<(string name, string value)> Fields(string html)
    {
        var list = new List<(string, string)>();
        foreach (Match m in Regex.Matches(html, "<input\\b[^>]*>", RegexOptions.IgnoreCase))
        {
            string name = Attr(m.Value, "name"), type = (Attr(m.Value, "type") ?? "text").ToLower();
            // Inputs without a name, and button, image, file and reset inputs, are skipped; an
            // input with no type counts as text.
            if (name == null || type is "submit" or "button" or "image" or "file" or "reset") continue;
            // Unchecked checkboxes and radios are left out, as a browser leaves them out.
            if (type is "checkbox" or "radio" && !Regex.IsMatch(m.Value, "\\schecked", RegexOptions.IgnoreCase)) continue;
            // A checked checkbox without a value posts on.
            list.Add((name, Attr(m.Value, "value") ?? (type == "checkbox" ? "on" : "")));
        }
        // A single leading newline is dropped from textarea content before decoding, as HTML
        // parsing drops it.
        foreach (Match m in Regex.Matches(html, "<textarea\\b([^>]*)>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            if (Attr(m.Groups[1].Value, "name") is string name) list.Add((name, WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "^\r?\n", ""))));
        foreach (Match m in Regex.Matches(html, "<select\\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
        {
            var name = Attr(m.Groups[1].Value, "name");
            var options = Regex.Matches(m.Groups[2].Value, "<option\\b[^>]*>", RegexOptions.IgnoreCase).Select(o => o.Value).ToList();
            // The first option marked selected wins; otherwise the first option is used.
            var chosen = options.FirstOrDefault(o => Regex.IsMatch(o, "\\sselected", RegexOptions.IgnoreCase)) ?? options.FirstOrDefault();
            // A select carrying a size attribute is never posted, so callers must send list box
            // selections themselves.
            if (name != null && chosen != null && !Regex.IsMatch(m.Groups[1].Value, "\\ssize=", RegexOptions.IgnoreCase))
                list.Add((name, Attr(chosen, "value") ?? ""));
        }
        return list;
    }

    static string Attr(string tag, string name)
    {
        // Only quoted values are found, in double or single quotes, and they are entity-decoded,
        // so value='a &amp; b' gives a & b. An unquoted or missing attribute gives null.
        var m = Regex.Match(tag, "\\s" + name + "\\s*=\\s*(\"([^\"]*)\"|'([^']*)')", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value) : null;
    }
}
