// Stands in for the ICD-10 selector web service: RequestToken, the selection page (/?k=token) and RequestResults over a code list file.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Icd10Lookup
{
    public class Icd10LookupServer : IDisposable
    {
        readonly HttpListener http = new HttpListener();
        readonly string[][] codes;
        readonly ConcurrentDictionary<string, string> origins = new ConcurrentDictionary<string, string>();
        readonly ConcurrentDictionary<string, string[]> picks = new ConcurrentDictionary<string, string[]>();
        public string BaseUrl { get; }

        public Icd10LookupServer(int port, string codesFile)
        {
            codes = File.ReadAllLines(codesFile).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#"))
                .Select(l => { int sp = l.IndexOfAny(new[] { '\t', ' ' }); return sp < 0 ? new[] { l, "" } : new[] { l.Substring(0, sp), l.Substring(sp + 1).Trim() }; })
                .ToArray();
            BaseUrl = "http://127.0.0.1:" + port;
            http.Prefixes.Add(BaseUrl + "/");
        }

        public void Start()
        {
            http.Start();
            new Thread(() =>
            {
                while (http.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = http.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
                }
            }) { IsBackground = true, Name = "Icd10Lookup" }.Start();
        }

        void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            var path = req.Url.AbsolutePath.TrimEnd('/').ToLowerInvariant();
            string k = req.QueryString["k"] ?? "", body, type = "application/json";
            int status = 200;
            try
            {
                string posted = req.HttpMethod == "POST" ? new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd() : null;
                if (posted != null && path == "/api/selector/requesttoken")
                {
                    var q = JObject.Parse(posted);
                    if (string.IsNullOrWhiteSpace((string)q["ApplicationKey"]))
                        body = new JObject { ["Status"] = "0", ["StatusMessage"] = "ApplicationKey is required" }.ToString();
                    else
                    {
                        var token = Guid.NewGuid().ToString("N");
                        var orig = (q["OriginatingVocabularyList"] as JArray)?.FirstOrDefault();
                        origins[token] = orig == null ? "" : (string)orig["Code"] ?? "";
                        body = new JObject { ["Status"] = "1", ["StatusMessage"] = "", ["Token"] = token }.ToString();
                    }
                }
                else if (posted != null && path == "/api/selector/requestresults")
                {
                    var token = (string)JObject.Parse(posted)["Token"] ?? "";
                    var res = new JArray();
                    if (origins.ContainsKey(token))
                    {
                        var list = new JArray();
                        if (picks.TryGetValue(token, out var pick)) list.Add(new JObject { ["Code"] = pick[0], ["Description"] = pick[1] });
                        res.Add(new JObject { ["Token"] = token, ["ICD10List"] = list });
                    }
                    body = res.ToString();
                }
                else if (path == "/select" && origins.ContainsKey(k) && codes.Any(c => c[0] == req.QueryString["code"]))
                {
                    picks[k] = codes.First(c => c[0] == req.QueryString["code"]);
                    ctx.Response.Redirect(BaseUrl + "/?k=" + Uri.EscapeDataString(k));
                    body = "";
                }
                else if (path == "" && origins.TryGetValue(k, out var origin))
                {
                    type = "text/html; charset=utf-8";
                    picks.TryGetValue(k, out var pick);
                    var html = new StringBuilder("<html><head><title>ICD-10 Selector</title></head><body><h3>ICD-10 codes</h3>");
                    if (origin != "") html.Append("<p>Originating code: " + WebUtility.HtmlEncode(origin) + "</p>");
                    html.Append("<p>Selected: " + (pick == null ? "(none)" : WebUtility.HtmlEncode(pick[0] + " " + pick[1])) + "</p><ul>");
                    foreach (var c in codes)
                        html.Append("<li><a href=\"/select?k=" + Uri.EscapeDataString(k) + "&amp;code=" + Uri.EscapeDataString(c[0]) + "\">"
                            + WebUtility.HtmlEncode(c[0]) + "</a> " + WebUtility.HtmlEncode(c[1]) + "</li>");
                    body = html.Append("</ul></body></html>").ToString();
                }
                else { status = 404; type = "text/plain"; body = "Not found"; }
            }
            catch (Exception ex) { status = 400; type = "text/plain"; body = ex.Message; }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                if (ctx.Response.StatusCode != 302) ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        public void Dispose() { if (http.IsListening) http.Stop(); http.Close(); }
    }
}
