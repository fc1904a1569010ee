// Stand-in for the servers the game talks to: the learning platform API (/api/v1), GameHub
// (/gamehubapi/v1), the game-preference server (/api/game_preference) and the xAPI LRS (/xapi).
// The real sign-in service, game servers and LRS are not rebuilt; this only answers the requests the
// game makes, computing each reply from the request and data.json beside the assembly.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.WebUtilities;

internal static class Program
{
    private static void Main(string[] args)
    {
        WebApplication app = StandInServer.Start(args.Length > 0 ? int.Parse(args[0]) : 8765);
        Console.WriteLine("Stand-in server listening on " + StandInServer.Url(app));
        app.WaitForShutdown();
    }
}

/// <summary>Builds and starts the stand-in server on 127.0.0.1; used by Main and by tests.</summary>
public static class StandInServer
{
    /// <summary>Starts on 127.0.0.1:port (0: a free port, see Url); dataFile defaults to data.json beside the assembly.</summary>
    public static WebApplication Start(int port, string dataFile = null) => StartAsync(port, dataFile).GetAwaiter().GetResult();

    /// <summary>The bound address, e.g. "http://127.0.0.1:8765".</summary>
    public static string Url(WebApplication app) => app.Urls.First();

    public static async Task<WebApplication> StartAsync(int port, string dataFile = null)
    {
        JsonNode data = JsonNode.Parse(File.ReadAllText(dataFile ?? Path.Combine(AppContext.BaseDirectory, "data.json")));
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
        WebApplication app = builder.Build();
        Map(app, data);
        await app.StartAsync();
        return app;
    }

    private static readonly JsonSerializerOptions Opts = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    private static string Iso(DateTime t) => t.ToString("s") + "Z";
    private static IResult Json(JsonNode n, int code = 200) => Results.Text(n.ToJsonString(Opts), "application/json; charset=utf-8", null, code);
    private static IResult Txt(string s, int code) => Results.Text(s, "text/plain", null, code);
    private static IResult Error(int code, string message) => Json(new JsonObject { ["type"] = ReasonPhrases.GetReasonPhrase(code).Replace(" ", ""), ["message"] = message,
        ["httpStatus"] = ReasonPhrases.GetReasonPhrase(code).ToUpperInvariant().Replace(' ', '_'), ["timestamp"] = Iso(DateTime.UtcNow) }, code);
    private static async Task<JsonNode> Body(HttpRequest r)
    {
        try { return JsonNode.Parse(await new StreamReader(r.Body).ReadToEndAsync()); }
        catch (JsonException) { return null; }
    }
    private static JsonNode C(JsonNode n) => n?.DeepClone();
    private static JsonArray Arr(IEnumerable<JsonNode> items) => new(items.ToArray());
    private static IEnumerable<JsonNode> List(JsonNode n, string key) => n[key]?.AsArray() ?? new JsonArray();
    private static JsonNode Find(JsonNode data, string key, int id) => List(data, key).FirstOrDefault(n => (int)n["id"] == id);
    private static JsonObject Pick(JsonNode src, params string[] keys)
    {
        var o = new JsonObject();
        foreach (string k in keys) o[k] = C(src?[k]);
        return o;
    }

    // PostLoginData, or FullUserInfo if full, of a learner record (never its password).
    private static JsonObject User(JsonNode l, bool full)
    {
        var u = (JsonObject)C(l);
        foreach (string k in new[] { "password", "classes", "preferences", full ? "" : "created_at" }) u.Remove(k);
        u["status"] = true;
        u["verify_email"] = true;
        if (full) u["updated_at"] = null;
        return u;
    }

    private static JsonObject Session(JsonNode data, JsonNode s)
    {
        int cls = (int)s["class"];
        JsonObject o = Pick(s, "id", "created_at", "updated_at", "status");
        o["session_game"] = C(Find(data, "games", (int)s["game"]));
        o["session_class"] = Pick(Find(data, "classes", cls), "id", "name", "description");
        o["session_videos"] = new JsonArray();
        o["session_messages"] = new JsonArray();
        o["user_attendances"] = Arr(List(data, "learners").Where(l => List(l, "classes").Any(c => (int)c["class"] == cls)).Select(l => (JsonNode)new JsonObject
            { ["id"] = (int)s["id"] * 1000 + (int)l["id"], ["created_at"] = C(s["created_at"]), ["user_attendance"] = User(l, false) }));
        return o;
    }

    private static void Map(WebApplication app, JsonNode data)
    {
        var tokens = new ConcurrentDictionary<string, (JsonNode learner, DateTime expires)>();
        var statements = new List<JsonObject>();
        string lrsAuth = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)data["lrs"]["user"] + ":" + (string)data["lrs"]["password"]));

        // Platform calls need "Authorization: Bearer <token>" of a login; LRS calls the basic credentials of data.json.
        app.Use(async (ctx, next) =>
        {
            string path = ctx.Request.Path.Value.ToLowerInvariant(), auth = ctx.Request.Headers.Authorization;
            if (path.StartsWith("/xapi/"))
            {
                ctx.Response.Headers["X-Experience-API-Version"] = "1.0.3";
                if (auth != lrsAuth)
                {
                    ctx.Response.Headers.WWWAuthenticate = "Basic realm=\"LRS\"";
                    await Txt("Unauthorized", 401).ExecuteAsync(ctx);
                    return;
                }
            }
            else if (path.StartsWith("/api/v1/") && path != "/api/v1/authentication/login")
            {
                if (auth?.StartsWith("Bearer ") != true || !tokens.TryGetValue(auth.Substring(7).Trim(), out var t) || t.expires < DateTime.UtcNow)
                {
                    await Error(401, "Full authentication is required to access this resource").ExecuteAsync(ctx);
                    return;
                }
                ctx.Items["learner"] = t.learner;
            }
            await next();
        });

        app.MapPost("/api/v1/authentication/login", async (HttpRequest r) =>
        {
            JsonNode body = await Body(r);
            if (body is not JsonObject) return Error(400, "Malformed JSON request");
            string mail = body["username"]?.ToString().Trim();
            JsonNode l = List(data, "learners").FirstOrDefault(x => string.Equals((string)x["email"], mail, StringComparison.OrdinalIgnoreCase));
            if (l == null) return Error(404, "Non existing Email Given");
            if ((string)l["password"] != body["password"]?.ToString()) return Error(401, "Invalid Password Given");
            string token = Guid.NewGuid().ToString("N");
            DateTime expires = DateTime.UtcNow.AddHours(2);
            tokens[token] = (l, expires);
            return Json(new JsonObject { ["token"] = token, ["type"] = "Bearer", ["expiresIn"] = Iso(expires) });
        });

        app.MapGet("/api/v1/authentication/user", (HttpContext ctx) => Json(User((JsonNode)ctx.Items["learner"], false)));

        app.MapGet("/api/v1/users/{id:int}", (int id) =>
            Find(data, "learners", id) is JsonNode l ? Json(User(l, true)) : Error(404, "User not found"));

        app.MapGet("/api/v1/users/{id:int}/classes", (int id) =>
            Find(data, "learners", id) is not JsonNode l ? Error(404, "User not found") : Json(Arr(List(l, "classes").Select(c => (JsonNode)new JsonObject
                { ["id"] = C(c["id"]), ["position"] = C(c["position"]), ["user_class"] = Pick(Find(data, "classes", (int)c["class"]), "id", "name", "description") }))));

        app.MapGet("/api/v1/learning_session/class/{id:int}", (int id) => Find(data, "classes", id) == null
            ? Error(404, "Class not found")
            : Json(Arr(List(data, "sessions").Where(s => (int)s["class"] == id).Select(s => (JsonNode)Session(data, s)))));

        app.MapGet("/gamehubapi/v1/session/{ticket}", (string ticket) =>
        {
            JsonNode g = Guid.TryParse(ticket, out Guid t) ? List(data, "gamehub").FirstOrDefault(x => Guid.Parse((string)x["ticket"]) == t) : null;
            if (g == null) return Error(404, "Session not found");
            JsonObject o = Pick(g, "ticket", "_id", "title", "settings", "id");
            o["ticket"] = new JsonObject { ["token"] = t.ToString(), ["expiredAt"] = C(g["expiredAt"]) };
            return Json(o);
        });

        app.MapGet("/gamehubapi/v1/media", (string token) =>
        {
            JsonNode m = int.TryParse(token, out int n) ? List(data, "media").FirstOrDefault(x => (int)x["token"] == n) : null;
            if (m == null) return Error(404, "Media not found");
            var ms = new MemoryStream();
            using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (JsonNode e in List(m, "entries"))
                    using (var w = new StreamWriter(zip.CreateEntry((string)e["name"]).Open()))
                        w.Write((string)e["text"]);
            return Results.File(ms.ToArray(), "application/zip", "media_" + n + ".zip");
        });

        app.MapPost("/api/game_preference", async (HttpRequest r) =>
        {
            IFormCollection f = r.HasFormContentType ? await r.ReadFormAsync() : null;
            if (!int.TryParse(f?["user_id"], out int id) || string.IsNullOrEmpty(f["game_token"])) return Error(400, "Form fields user_id and game_token are required");
            JsonNode p = id == 0 ? null : Find(data, "learners", id)?["preferences"];
            var o = new JsonObject { ["game_preference"] = p != null };
            foreach (var kv in p?.AsObject() ?? new JsonObject()) o[kv.Key] = C(kv.Value);
            return Json(o);
        });

        // xAPI LRS, statements kept in memory per instance. Stores a statement or an array: its ids, or an error.
        async Task<(IEnumerable<JsonNode> ids, IResult error)> Store(HttpRequest r)
        {
            JsonNode body = await Body(r);
            var add = new List<JsonObject>();
            var ids = new List<string>();
            string stored = DateTime.UtcNow.ToString("O");
            lock (statements)
            {
                foreach (JsonNode n in body as JsonArray ?? new JsonArray(body))
                {
                    if (n is not JsonObject s || s["actor"] == null || s["verb"] == null || s["object"] == null) return (null, Txt("A statement needs actor, verb and object", 400));
                    if (!Guid.TryParse(s["id"]?.ToString() ?? Guid.NewGuid().ToString(), out Guid g)) return (null, Txt("Statement id is not a UUID", 400));
                    string id = g.ToString();
                    // The same statement sent again keeps the stored one; another one under its id conflicts.
                    JsonObject same = add.Concat(statements).FirstOrDefault(x => (string)x["id"] == id);
                    // Two statements in one batch that share an id are checked against each other
                    // here as if one were already stored: kept once if equal, 409 if they differ.
                    // The xAPI specification instead has an LRS reject such a batch with 400 Bad
                    // Request.
                    if (same != null && !new[] { "actor", "verb", "object", "result" }.All(k => JsonNode.DeepEquals(same[k], s[k]))) return (null, Txt("Statement " + id + " already exists", 409));
                    if (same != null) { ids.Add(id); continue; }
                    var c = (JsonObject)C(s);
                    c["id"] = id;
                    c["stored"] = stored;
                    c["timestamp"] ??= stored;
                    add.Add(c);
                    ids.Add(id);
                }
                statements.AddRange(add);
            }
            return (ids.Select(id => (JsonNode)id), null);
        }

        app.MapPost("/xapi/statements", async (HttpRequest r) =>
            await Store(r) is var (ids, error) && error != null ? error : Json(Arr(ids)));

        // Every stored statement comes back in one reply, newest first, and more is always empty.
        // Query parameters such as statementId, verb or limit are ignored, unlike an xAPI LRS,
        // which filters and pages its results by them.
        app.MapGet("/xapi/statements", () =>
        {
            lock (statements) return Json(new JsonObject { ["statements"] = Arr(Enumerable.Reverse(statements).Select(C)), ["more"] = "" });
        });
    }
}
