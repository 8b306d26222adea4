// Stand-in for the backend server and static site of the library Velranex.Core.Implementations.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Velranex.Stubs.Backend;

internal sealed class Store(JsonObject db)
{
    public readonly JsonObject Db = db;
    public readonly Dictionary<string, (int Owner, DateTime Expires)> Tokens = new();
    public readonly Dictionary<string, int> LinkTokens = new();
    public readonly Dictionary<string, string> Tickets = new();
    public readonly HashSet<string> NeakTokens = new();
    public readonly Dictionary<int, (byte[] Data, string Type)> Files = new();
    public readonly List<string> SentLinks = new();
    public int LastFileId;

    public JsonArray this[string name] => Db[name] as JsonArray ?? (JsonArray)(Db[name] = new JsonArray());

    public void Log(string message)
    {
        var log = this["log/event_log"];
        log.Add(new JsonObject { ["EntryId"] = NextId(log), ["Message"] = message, ["Timestamp"] = DateTime.UtcNow.ToString("o") });
    }

    public JsonObject User(string name) => this["user"].FirstOrDefault(u => (string)u["Username"] == name) as JsonObject;

    public static int Id(JsonNode item) => item["EntryId"].GetValue<int>();
    public static int NextId(JsonArray items) => items.Count == 0 ? 1 : items.Max(Id) + 1;
    public static JsonObject Find(JsonArray items, int id) => items.FirstOrDefault(x => Id(x) == id) as JsonObject;
    public static string Random(int bytes = 24) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();

    public static string Str(JsonNode n) =>
        n is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : n?.ToJsonString();

    public static bool Get(JsonNode item, string field, out JsonNode value)
    {
        value = null;
        if (item is not JsonObject o || field == null) return false;
        foreach (var kv in o)
            if (string.Equals(kv.Key, field, StringComparison.OrdinalIgnoreCase)) { value = kv.Value; return true; }
        return false;
    }

    public static void Merge(JsonObject target, JsonObject changes)
    {
        foreach (var kv in changes)
        {
            if (kv.Key == "EntryId") continue;
            if (kv.Value is JsonObject sub && target[kv.Key] is JsonObject existing) Merge(existing, sub);
            else target[kv.Key] = kv.Value?.DeepClone();
        }
    }
}

internal record struct Cond(string Field, string Type, JsonNode Value);

internal static class Query
{
    public static List<Cond> Parse(HttpRequest q)
    {
        var list = new List<Cond>();
        foreach (var f in q.Query["filter"])
            if (!string.IsNullOrWhiteSpace(f))
                foreach (var c in JsonNode.Parse(f)!.AsArray())
                    list.Add(new((string)c["Field"], (string)c["Type"] ?? "Equal", c["Value"]?.DeepClone()));
        return list;
    }

    public static JsonArray Apply(HttpRequest q, IEnumerable<JsonNode> items)
    {
        var conds = Parse(q);
        return new(items.Where(i => conds.All(c => Match(i, c))).Select(i => i.DeepClone()).ToArray());
    }

    static bool Match(JsonNode item, Cond c)
    {
        if (!Store.Get(item, c.Field, out var v)) return false;
        return c.Type.ToLowerInvariant() switch
        {
            "equal" => Key(v) == Key(c.Value),
            "in" => c.Value is JsonArray a && a.Any(e => Key(e) == Key(v)),
            "contains" => c.Value switch
            {
                JsonArray a => v is JsonArray va && a.All(e => va.Any(x => Key(x) == Key(e))),
                _ when v is JsonArray va => va.Any(x => Key(x) == Key(c.Value)),
                JsonValue s when s.GetValueKind() == JsonValueKind.String =>
                    v is JsonValue vs && vs.GetValueKind() == JsonValueKind.String && vs.GetValue<string>().Contains(s.GetValue<string>(), StringComparison.Ordinal),
                _ => false
            },
            _ => throw new FormatException($"Unknown filter type {c.Type}")
        };
    }

    static string Key(JsonNode n)
    {
        if (n == null) return "null";
        var s = Store.Str(n);
        return n is JsonValue && decimal.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
            ? d.ToString("0.############################", CultureInfo.InvariantCulture) : s;
    }
}
