// Stand-in for the Rebrickable catalogue web API (these machines have no internet): a small HTTP
// server on 127.0.0.1 that answers the calls the app's client makes, from the sets in data.json,
// in the web API's own field names. Start it with `dotnet run --project stubs/Rebrickable -- PORT`
// and point the app at it with REBRICKABLE_BASE_URL=http://127.0.0.1:PORT/api/v3/lego.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Rebrickable
{
    public class CatalogueServer
    {
        readonly HttpListener _listener = new HttpListener();
        readonly JsonArray _sets;

        public CatalogueServer(int port)
        {
            _sets = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")))["sets"].AsArray();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public static void Main(string[] args)
        {
            var server = new CatalogueServer(int.Parse(args[0]));
            server.Start();
            Console.WriteLine($"Catalogue stand-in listening on http://127.0.0.1:{args[0]}/api/v3/lego");
            Task.Delay(-1).Wait();
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = await _listener.GetContextAsync();
                    }
                    catch (Exception) when (!_listener.IsListening)
                    {
                        return;
                    }
                    Answer(context);
                }
            });
        }

        public void Stop() => _listener.Stop();

        /// <summary>
        /// No API key is read from the request, whereas the Rebrickable API refuses calls that lack
        /// a valid key.
        /// </summary>
        void Answer(HttpListenerContext context)
        {
            // e.g. /api/v3/lego/sets/10220-1/parts/ becomes "sets", "10220-1", "parts"
            var path = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).SkipWhile(s => s != "lego").Skip(1).ToArray();
            var query = context.Request.QueryString;
            JsonNode body = null;

            if (path.Length == 1 && path[0] == "minifigs")
            {
                body = Page(Find(query["in_set_num"])?["minifigs"], 100);
            }
            else if (path.Length >= 2 && path[0] == "sets" && Find(path[1]) is JsonObject set)
            {
                if (path.Length == 2)
                {
                    body = new JsonObject(set.Where(p => p.Value is not JsonArray).Select(p => KeyValuePair.Create(p.Key, p.Value?.DeepClone())));
                }
                else if (path[2] == "parts")
                {
                    body = Page(set["parts"], int.TryParse(query["page_size"], out var size) ? size : 100);
                }
                else if (path[2] == "alternates")
                {
                    body = Page(set["alternates"], 100);
                }
            }

            context.Response.StatusCode = body == null ? 404 : 200;
            body ??= new JsonObject { ["detail"] = "Not found." };
            var bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }

        JsonObject Find(string setNumber) => _sets.OfType<JsonObject>().FirstOrDefault(s => (string)s["set_num"] == setNumber);

        /// <summary>
        /// This returns only the first pageSize items, ignores any page query, and always leaves
        /// next null. The Rebrickable API instead gives the URL of the next page while more results
        /// remain.
        /// </summary>
        static JsonObject Page(JsonNode list, int pageSize)
        {
            var items = list?.AsArray() ?? new JsonArray();
            return new JsonObject
            {
                ["count"] = items.Count,
                ["next"] = null,
                ["previous"] = null,
                ["results"] = new JsonArray(items.Take(pageSize).Select(i => i.DeepClone()).ToArray())
            };
        }
    }
}
