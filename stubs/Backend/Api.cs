// Stand-in for the backend server and static site of the library Velranex.Core.Implementations.
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.FileProviders;

namespace Velranex.Stubs.Backend;

/// <summary>
/// Serves an in-memory imitation of the backend's JSON API, plus static files when the root folder
/// exists. Guard runs ahead of every route: under /api/ it checks the bearer token against
/// Store.Tokens (except the public paths and prefixes), saves its owner and value in
/// HttpContext.Items for Uid and Tok, and turns exceptions thrown before the response starts into a
/// 400 or 500 envelope. Handlers reach the shared Store only inside L or B, which lock it; B reads
/// the request body before taking the lock. Replies go through Env's { Result, Type, Parameters,
/// Data } shape, and Collection wires the generic list, count, create, patch and delete routes.
/// </summary>
internal static class Api
{
    static readonly string[] PublicPaths = ["auth/login", "user/change_password", "user/change_password_token", "user/comm/request_password_change_link", "user/registration"];
    static readonly string[] PublicPrefixes = ["base/public/", "registration_package/fields/"];
    static readonly string[] AttachmentTypes = ["FormSchema", "FormInstance", "ProfilePicture", "StyleSheet"];
    static readonly Dictionary<string, string[]> EesztLogins = new()
    {
        ["password"] = ["Password"], ["motp"] = ["OneTimePassword"], ["otp"] = ["OneTimePassword", "Password"], ["eszig"] = ["RidToken"]
    };
    static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(30) };

    public static IResult Env(int status, string result, string type, JsonNode data = null, JsonObject parameters = null) =>
        Results.Json(new JsonObject
        {
            ["Result"] = result, ["Type"] = type, ["Parameters"] = parameters ?? new JsonObject(), ["Data"] = data?.DeepClone()
        }, statusCode: status);

    static IResult Ok(JsonNode data = null) => Env(200, "OK", "none", data);
    static IResult Missing(string entity, object id) =>
        Env(404, "entryNotFound", "notFound", null, new JsonObject { ["EntityName"] = entity, ["EntityId"] = id?.ToString() });
    static IResult Refused() => Env(403, "notAllowed", "forbidden");

    static IResult Invalid(JsonObject body, params string[] required)
    {
        var errors = new Dictionary<string, string[]>();
        foreach (var kv in body)
            if (kv.Value is JsonValue v && v.GetValueKind() == JsonValueKind.String && v.GetValue<string>() == "")
                errors[kv.Key] = [$"The {kv.Key} field is required."];
        foreach (var name in required)
            if (string.IsNullOrEmpty(Store.Get(body, name, out var v) ? Store.Str(v) : null))
                errors[name] = [$"The {name} field is required."];
        return errors.Count > 0 ? Results.ValidationProblem(errors) : null;
    }

    static async Task<JsonObject> Body(HttpRequest q)
    {
        var text = await new StreamReader(q.Body).ReadToEndAsync();
        if (string.IsNullOrWhiteSpace(text)) return new JsonObject();
        return JsonNode.Parse(text) as JsonObject ?? throw new JsonException("The body must be a JSON object.");
    }

    static IResult L(Store s, Func<IResult> f) { lock (s) return f(); }
    static async Task<IResult> B(Store s, HttpRequest q, Func<JsonObject, IResult> f)
    {
        var body = await Body(q);
        lock (s) return f(body);
    }

    static int Uid(HttpContext c) => (int)c.Items["uid"];
    static string Tok(HttpContext c) => (string)c.Items["tok"];
    static string S(JsonObject b, string name) => Store.Get(b, name, out var v) ? Store.Str(v) : null;
    static JsonObject Pub(JsonNode u) => new() { ["EntryId"] = Store.Id(u), ["Username"] = (string)u["Username"] };

    static async Task Guard(HttpContext ctx, RequestDelegate next)
    {
        var path = ctx.Request.Path.Value ?? "";
        if (!path.StartsWith("/api/", StringComparison.Ordinal)) { await next(ctx); return; }
        var rel = path[5..].TrimEnd('/');
        if (!PublicPaths.Contains(rel) && !PublicPrefixes.Any(rel.StartsWith))
        {
            var s = ctx.RequestServices.GetRequiredService<Store>();
            var header = ctx.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : null;
            (int Owner, DateTime Expires) t = default;
            bool ok;
            lock (s) ok = token != null && s.Tokens.TryGetValue(token, out t) && t.Expires > DateTime.UtcNow;
            if (!ok) { ctx.Response.StatusCode = 401; ctx.Response.ContentLength = 0; return; }
            ctx.Items["uid"] = t.Owner;
            ctx.Items["tok"] = token;
        }
        try { await next(ctx); }
        catch (Exception e) when (!ctx.Response.HasStarted)
        {
            var bad = e is JsonException or InvalidOperationException or FormatException or BadHttpRequestException;
            Console.WriteLine($"[Backend stub] {ctx.Request.Method} {path}: {e.Message}");
            await Env(bad ? 400 : 500, "error", bad ? "error" : "internalError").ExecuteAsync(ctx);
        }
    }

    public static void Map(WebApplication app, string root)
    {
        app.Use(Guard);
        if (Directory.Exists(root))
        {
            app.UseStaticFiles(new StaticFileOptions { FileProvider = new PhysicalFileProvider(root) });
        }
        MapAuth(app);
        MapUsers(app);
        MapMisc(app);
        foreach (var route in new[] { "user/role", "user_relationship", "user_relationship/type", "user_creation_package" }) Collection(app, route);
        Collection(app, "log/event_log", readOnly: true);
    }

    static void Collection(WebApplication app, string r, bool readOnly = false)
    {
        app.MapGet($"/api/{r}", (Store s, HttpRequest q) => L(s, () => Ok(Query.Apply(q, s[r]))));
        app.MapGet($"/api/{r}/count", (Store s, HttpRequest q) => L(s, () => Ok(Query.Apply(q, s[r]).Count)));
        if (readOnly) return;
        app.MapPost($"/api/{r}", (Store s, HttpRequest q) => B(s, q, b =>
        {
            if (Invalid(b) is { } bad) return bad;
            var items = s[r];
            var item = new JsonObject { ["EntryId"] = Store.NextId(items) };
            foreach (var kv in b) if (kv.Key != "EntryId") item[kv.Key] = kv.Value?.DeepClone();
            items.Add(item);
            s.Log($"Created {r} {item["EntryId"]}");
            return Ok(item);
        }));
        app.MapPatch($"/api/{r}/{{id:int}}", (Store s, HttpRequest q, int id) => B(s, q, b => Patch(s, r, id, b)));
        app.MapDelete($"/api/{r}/{{id:int}}", (Store s, int id) => L(s, () => Delete(s, r, id)));
    }

    static IResult Patch(Store s, string r, int id, JsonObject b)
    {
        if (Invalid(b) is { } bad) return bad;
        if (Store.Find(s[r], id) is not { } item) return Missing(r, id);
        Store.Merge(item, b);
        s.Log($"Modified {r} {id}");
        return Ok(item);
    }

    static IResult Delete(Store s, string r, int id)
    {
        if (Store.Find(s[r], id) is not { } item) return Missing(r, id);
        s[r].Remove(item);
        s.Log($"Deleted {r} {id}");
        return Ok();
    }

    static void MapAuth(WebApplication app)
    {
        app.MapGet("/api/auth/login", (Store s, HttpRequest q) => L(s, () =>
        {
            var header = q.Headers.Authorization.ToString();
            string[] pair = null;
            if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header[6..].Trim())).Split(':', 2); } catch (FormatException) { }
            var user = pair?.Length == 2 ? s.User(pair[0]) : null;
            if (user == null || (string)user["Password"] != pair[1])
            {
                s.Log($"Failed login: {pair?[0]}");
                return Env(401, "authenticationFailed", "unauthorized");
            }
            var seconds = long.TryParse(q.Query["validity"], out var v) && v > 0 ? Math.Min(v, 315360000) : 3600;
            var token = Store.Random();
            var expires = DateTime.UtcNow.AddSeconds(seconds);
            s.Tokens[token] = (Store.Id(user), expires);
            s.Log($"Login: {pair[0]}");
            return Ok(new JsonObject { ["Value"] = token, ["OwnerId"] = Store.Id(user), ["Expires"] = expires.ToString("o") });
        }));

        app.MapGet("/api/auth/logout", (Store s, HttpContext c) => L(s, () =>
        {
            s.Tokens.Remove(Tok(c));
            s.Tickets.Remove(Tok(c));
            s.Log($"Logout: user {Uid(c)}");
            return Ok();
        }));

        app.MapPost("/api/auth/eeszt/{kind}/login", (Store s, HttpContext c, string kind) => B(s, c.Request, b =>
        {
            if (!EesztLogins.TryGetValue(kind, out var keys)) return Missing("EesztLogin", kind);
            if (keys.Any(k => string.IsNullOrEmpty(S(b, k))))
            {
                s.Log($"Refused EESZT {kind} sign-in");
                return Env(403, "authenticationFailed", "forbidden");
            }
            var ticket = Store.Random();
            s.Tickets[Tok(c)] = ticket;
            s.Log($"EESZT {kind} sign-in: user {Uid(c)}");
            return Ok(new JsonObject { ["Ticket"] = ticket });
        }));

        app.MapPost("/api/auth/eeszt/eszig/init", (Store s, HttpRequest q) => B(s, q, b =>
        {
            var nick = S(b, "OrganizationNickname");
            var redirect = S(b, "RedirectUrl");
            if (string.IsNullOrEmpty(nick) || string.IsNullOrEmpty(redirect)) return Env(403, "authenticationFailed", "forbidden");
            s.Log($"EESZT eSzig init: {nick}");
            return Ok(new JsonObject { ["RidRequestString"] = $"rid:{Uri.EscapeDataString(nick)}:{Store.Random(8)}?redirect={Uri.EscapeDataString(redirect)}" });
        }));

        app.MapPost("/api/auth/eeszt/logout", (Store s, HttpContext c) => L(s, () =>
        {
            s.Tickets.Remove(Tok(c));
            s.Log($"EESZT logout: user {Uid(c)}");
            return Ok();
        }));

        app.MapPost("/api/auth/neak/login", (Store s, HttpContext c) => L(s, () =>
        {
            var token = Store.Random();
            s.NeakTokens.Add(token);
            s.Log($"NEAK sign-in: user {Uid(c)}");
            return Ok(new JsonObject { ["Token"] = token });
        }));

        app.MapPost("/api/auth/neak/logout", (Store s, HttpRequest q) =>
        {
            var cond = Query.Parse(q).FirstOrDefault(c => string.Equals(c.Field, "neakLoginToken", StringComparison.OrdinalIgnoreCase));
            var token = Store.Str(cond.Value);
            return L(s, () =>
            {
                if (string.IsNullOrEmpty(token) || !s.NeakTokens.Remove(token)) return Missing("NeakLoginToken", token);
                s.Log("NEAK logout");
                return Ok();
            });
        });
    }

    static IResult CreateUser(Store s, JsonObject b, string how)
    {
        if (Invalid(b, "Username", "Password") is { } bad) return bad;
        var name = S(b, "Username");
        if (s.User(name) != null) return Refused();
        var id = Store.NextId(s["user"]);
        var user = new JsonObject { ["EntryId"] = id, ["Username"] = name, ["Password"] = S(b, "Password") };
        if (S(b, "Email") is { } email) user["Email"] = email;
        s["user"].Add(user);
        s["user_profile"].Add(new JsonObject { ["EntryId"] = id, ["ProfilePictureId"] = null });
        s["user_preferences"].Add(new JsonObject
        {
            ["EntryId"] = id, ["PreferredLanguage"] = null, ["NotificationPreferences"] = new JsonObject { ["Enabled"] = false }
        });
        s.Log($"{how}: user {name} ({id})");
        return Ok(Pub(user));
    }

    static void MapUsers(WebApplication app)
    {
        app.MapGet("/api/user", (Store s, HttpRequest q) => L(s, () => Ok(Query.Apply(q, s["user"].Select(Pub)))));
        app.MapGet("/api/user/count", (Store s, HttpRequest q) => L(s, () => Ok(Query.Apply(q, s["user"].Select(Pub)).Count)));
        app.MapGet("/api/user/base_data", (Store s, HttpRequest q) => L(s, () => Ok(Query.Apply(q, s["user"].Select(Pub)))));
        app.MapPost("/api/user", (Store s, HttpRequest q) => B(s, q, b => CreateUser(s, b, "Created")));
        app.MapPost("/api/user/user_registration", (Store s, HttpRequest q) => B(s, q, b => CreateUser(s, b, "Registered by administrator")));

        app.MapDelete("/api/user/{id:int}", (Store s, int id) => L(s, () =>
        {
            if (Store.Find(s["user"], id) is not { } user) return Missing("User", id);
            s["user"].Remove(user);
            foreach (var r in new[] { "user_profile", "user_preferences" })
                if (Store.Find(s[r], id) is { } item) s[r].Remove(item);
            foreach (var t in s.Tokens.Where(t => t.Value.Owner == id).ToList()) s.Tokens.Remove(t.Key);
            s.Log($"Deleted user {id}");
            return Ok();
        }));

        app.MapGet("/api/user/reset_password/{id:int}", (Store s, int id) => L(s, () =>
        {
            if (Store.Find(s["user"], id) is not { } user) return Missing("User", id);
            var password = Store.Random(6);
            user["Password"] = password;
            s.Log($"Password reset: user {id}");
            return Ok(new JsonObject { ["NewPassword"] = password });
        }));

        app.MapPatch("/api/user/username", (Store s, HttpRequest q) => B(s, q, b =>
        {
            if (Invalid(b, "UserId", "NewUsername") is { } bad) return bad;
            var id = int.Parse(S(b, "UserId"));
            if (Store.Find(s["user"], id) is not { } user) return Missing("User", id);
            var name = S(b, "NewUsername");
            if (s.User(name) is { } other && other != user) return Refused();
            user["Username"] = name;
            s.Log($"Username changed: user {id} -> {name}");
            return Ok();
        }));

        app.MapPost("/api/user/change_password", (Store s, HttpRequest q) => B(s, q, b =>
        {
            if (Invalid(b, "Username", "OldPassword", "NewPassword") is { } bad) return bad;
            var user = s.User(S(b, "Username"));
            if (user == null || (string)user["Password"] != S(b, "OldPassword")) return Refused();
            user["Password"] = S(b, "NewPassword");
            s.Log($"Password changed: {user["Username"]}");
            return Ok();
        }));

        app.MapPost("/api/user/comm/request_password_change_link", (Store s, HttpRequest q) => B(s, q, b =>
        {
            var name = S(b, "Username");
            if (s.User(name) is not { } user) return Missing("User", name);
            var token = Store.Random();
            s.LinkTokens[token] = Store.Id(user);
            var link = S(b, "UrlBase") + "?token=" + token;
            s.SentLinks.Add(link);
            Console.WriteLine($"[Backend stub] password change link for {name}: {link}");
            s.Log($"Password change link sent: {name}");
            return Ok();
        }));

        app.MapPost("/api/user/change_password_token", (Store s, HttpRequest q) => B(s, q, b =>
        {
            if (Invalid(b, "TokenValue", "NewPassword") is { } bad) return bad;
            var token = S(b, "TokenValue");
            if (!s.LinkTokens.Remove(token, out var id) || Store.Find(s["user"], id) is not { } user) return Refused();
            user["Password"] = S(b, "NewPassword");
            s.Log($"Password changed by link: user {id}");
            return Ok();
        }));

        app.MapGet("/api/registration_package/fields/{code}", (Store s, string code) => L(s, () =>
            Package(s, code) is { } p ? Ok(p["Fields"]) : Missing("RegistrationPackage", code)));

        app.MapPost("/api/user/registration", (Store s, HttpRequest q) => B(s, q, b =>
        {
            var code = S(b, "RegistrationCode");
            if (Package(s, code) is not { } package) return Missing("RegistrationPackage", code);
            var fields = Store.Get(b, "RegistrationFields", out var f) && f is JsonObject o ? o : new JsonObject();
            var errors = package["Fields"]!.AsArray()
                .Where(x => (bool)x["Required"] && string.IsNullOrEmpty(S(fields, (string)x["Field"])))
                .ToDictionary(x => (string)x["Field"], x => new[] { $"The {(string)x["Field"]} field is required." });
            if (errors.Count > 0) return Results.ValidationProblem(errors);
            var user = new JsonObject { ["Username"] = S(fields, "Username"), ["Password"] = S(fields, "Password") };
            if (!string.IsNullOrEmpty(S(fields, "Email"))) user["Email"] = S(fields, "Email");
            return CreateUser(s, user, $"Self-registration ({code})");
        }));

        app.MapGet("/api/user_profile", (Store s, HttpContext c) => L(s, () =>
            Store.Find(s["user_profile"], Uid(c)) is { } p ? Ok(p) : Missing("UserProfile", Uid(c))));
        foreach (var r in new[] { "user_profile", "user_preferences" })
        {
            app.MapGet($"/api/{r}/{{id:int}}", (Store s, int id) => L(s, () => Store.Find(s[r], id) is { } p ? Ok(p) : Missing(r, id)));
            app.MapPatch($"/api/{r}/{{id:int}}", (Store s, HttpRequest q, int id) => B(s, q, b => Patch(s, r, id, b)));
        }
    }

    static JsonObject Package(Store s, string code) =>
        s["registration_package"].FirstOrDefault(p => (string)p["Code"] == code) as JsonObject;

    static void MapMisc(WebApplication app)
    {
        IResult Base(Store s, HttpRequest q, string name) => L(s, () =>
            Store.Get(s.Db["base"], name, out var list) && list is JsonArray a ? Ok(Query.Apply(q, a)) : Missing("Base", name));
        app.MapGet("/api/base/{name}", (Store s, HttpRequest q, string name) => Base(s, q, name));
        app.MapGet("/api/base/public/{name}", (Store s, HttpRequest q, string name) => Base(s, q, name));

        app.MapPost("/api/document/attachment/{type}/{entityId:int}", async (Store s, HttpRequest q, string type, int entityId) =>
        {
            var kind = AttachmentTypes.FirstOrDefault(t => t.Equals(type, StringComparison.OrdinalIgnoreCase));
            if (kind == null) return Env(400, "error", "error", null, new JsonObject { ["EntityName"] = "AttachmentType", ["EntityId"] = type });
            using var buffer = new MemoryStream();
            await q.Body.CopyToAsync(buffer);
            return L(s, () =>
            {
                var id = ++s.LastFileId;
                s.Files[id] = (buffer.ToArray(), q.ContentType ?? "application/octet-stream");
                if (kind == "ProfilePicture" && Store.Find(s["user_profile"], entityId) is { } profile) profile["ProfilePictureId"] = id;
                s.Log($"Uploaded {kind} attachment {id} for entity {entityId}");
                return Ok(id);
            });
        });
        app.MapGet("/api/document/attachment/{id:int}", (Store s, int id) => L(s, () =>
            s.Files.TryGetValue(id, out var f) ? Results.Bytes(f.Data, f.Type) : Missing("Attachment", id)));
        app.MapDelete("/api/document/attachment/{id:int}", (Store s, int id) => L(s, () =>
        {
            if (!s.Files.Remove(id)) return Missing("Attachment", id);
            s.Log($"Deleted attachment {id}");
            return Ok();
        }));

        app.MapGet("/api/http_relay/{**url}", async (Store s, HttpContext c) =>
        {
            var raw = c.Features.Get<IHttpRequestFeature>()!.RawTarget;
            var segment = raw[(raw.IndexOf("/http_relay/", StringComparison.Ordinal) + 12)..];
            var url = WebUtility.UrlDecode(segment.Split('?')[0]);
            lock (s) s.Log($"HTTP relay: {url}");
            try
            {
                using var response = await Http.GetAsync(url);
                var text = await response.Content.ReadAsStringAsync();
                return response.IsSuccessStatusCode ? Ok(text) : Missing("Url", url);
            }
            catch (Exception e) when (e is HttpRequestException or InvalidOperationException or UriFormatException or TaskCanceledException)
            {
                return Env(500, "error", "internalError", null, new JsonObject { ["SystemErrorMessage"] = e.Message });
            }
        });

        app.MapGet("/api/ui", (Store s, HttpRequest q) => L(s, () => Ok(Query.Apply(q, s["ui"]))));
        app.MapGet("/api/ui/scopes", (Store s) => L(s, () => Ok(s["ui/scopes"])));
        app.MapGet("/api/ui/scope_types", () => Ok(new JsonArray(0, 1)));
        app.MapGet("/api/ui/merged", (Store s) => L(s, () =>
        {
            var merged = new JsonObject();
            foreach (var entry in s["ui"])
                if (entry["ModuleSettings"] is JsonObject modules)
                    foreach (var kv in modules) merged[kv.Key] = kv.Value?.DeepClone();
            return Ok(merged);
        }));
    }
}
