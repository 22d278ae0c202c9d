// Stand-in for the phone exchange (PBX) and its web API: an HTTP server on 127.0.0.1 that answers
// the requests PBXService makes, from JSON files and audio files in a data folder, read anew on
// each request.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    /// <summary>
    /// Serves, under /api/v/Rest.svc/PhoneService: cdr/?c=dd|rd|vmd[&amp;begin][&amp;end]&amp;size&amp;page
    /// (rows of dd.json, rd.json or vmd.json whose EndTime is within begin and end, by EndTime,
    /// in 1-based pages), alias (alias.json), and rd/{id}/?start&amp;size and vmd/{id}/?start&amp;size
    /// (that slice of the file {id}.{FileExt}, in base64).
    /// </summary>
    public class PbxServer : IDisposable
    {
        private const string Prefix = "/api/v/Rest.svc/PhoneService/";

        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFolder;
        private readonly Thread thread;

        public PbxServer(int port, string dataFolder)
        {
            this.dataFolder = dataFolder;
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "PBX stand-in" };
            thread.Start();
        }

        public void Dispose()
        {
            listener.Close();
            thread.Join();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                using (var response = context.Response)
                {
                    var path = context.Request.Url.AbsolutePath;
                    var answer = path.StartsWith(Prefix) ? Answer(path.Substring(Prefix.Length).Trim('/'), context.Request.QueryString) : null;
                    response.StatusCode = answer == null ? 404 : 200;
                    var body = Encoding.UTF8.GetBytes(answer == null ? "" : answer.ToString(Formatting.None));
                    response.ContentType = "application/json";
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
        }

        private JObject Answer(string path, NameValueCollection query)
        {
            var parts = path.Split('/');
            if (path == "cdr" && new[] { "dd", "rd", "vmd" }.Contains(query["c"]))
                return List(query);
            if (path == "alias")
            {
                var aliases = Read("alias.json");
                return new JObject { ["Error"] = null, ["Total"] = aliases.Count, ["Data"] = aliases };
            }
            if (parts.Length == 2 && (parts[0] == "rd" || parts[0] == "vmd"))
                return Chunk(parts[0], parts[1], long.Parse(query["start"]), int.Parse(query["size"]));
            return null;
        }

        private JObject List(NameValueCollection query)
        {
            var begin = query["begin"] == null ? DateTime.MinValue : ParseTime(query["begin"]);
            var end = query["end"] == null ? DateTime.MaxValue : ParseTime(query["end"]);
            int size = int.Parse(query["size"]), page = int.Parse(query["page"]);

            var rows = Read(query["c"] + ".json")
                .Where(row => (DateTime)row["EndTime"] >= begin && (DateTime)row["EndTime"] <= end)
                .OrderBy(row => (DateTime)row["EndTime"])
                .ToList();
            return new JObject { ["Error"] = null, ["Total"] = rows.Count, ["Data"] = new JArray(rows.Skip((page - 1) * size).Take(size)) };
        }

        private JObject Chunk(string list, string id, long start, int size)
        {
            var header = Read(list + ".json").FirstOrDefault(row => (string)row["Id"] == id);
            var file = header == null ? null : Path.Combine(dataFolder, id + "." + (string)header["FileExt"]);
            if (file == null || !File.Exists(file))
                return new JObject { ["Error"] = string.Format("No file with id {0}", id) };

            var bytes = File.ReadAllBytes(file);
            var count = (int)Math.Max(0, Math.Min(size, bytes.Length - start));
            var data = Convert.ToBase64String(bytes, (int)Math.Min(start, bytes.Length), count);
            return new JObject { ["Error"] = null, ["Data"] = new JObject { ["Data"] = data, ["DataSize"] = count } };
        }

        private JArray Read(string fileName)
        {
            var file = Path.Combine(dataFolder, fileName);
            return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
        }

        private static DateTime ParseTime(string text)
        {
            return DateTime.ParseExact(text, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
