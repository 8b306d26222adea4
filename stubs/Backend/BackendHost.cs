// Stand-in for the backend server and static site of the library Velranex.Core.Implementations.
using System.Text.Json.Nodes;

namespace Velranex.Stubs.Backend;

public static class Program
{
    public static async Task Main(string[] args) => await BackendHost.Build(args).RunAsync();
}

public static class BackendHost
{
    public const string DefaultUrls = "http://127.0.0.1:5080";

    public static async Task<RunningBackend> StartAsync(string wwwrootPath = null)
    {
        var app = Build([], wwwrootPath, "http://127.0.0.1:0");
        await app.StartAsync();
        return new RunningBackend(app);
    }

    public static WebApplication Build(string[] args, string wwwrootPath = null, string urls = null)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseUrls(urls ?? builder.Configuration["urls"] ?? DefaultUrls);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var root = Path.GetFullPath(wwwrootPath ?? FindWwwroot());
        builder.Services.AddSingleton(new Store(LoadSeed()));
        var app = builder.Build();
        Api.Map(app, root);
        Console.WriteLine($"[Backend stub] site root: {root}{(Directory.Exists(root) ? "" : " (missing, static files disabled)")}");
        return app;
    }

    static string FindWwwroot()
    {
        for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "src", "Velranex.Core.Implementations.csproj")))
                return Path.Combine(d.FullName, "src", "wwwroot");
        return Path.Combine(AppContext.BaseDirectory, "wwwroot");
    }

    static JsonObject LoadSeed()
    {
        using var stream = typeof(BackendHost).Assembly.GetManifestResourceStream("seed.json");
        return JsonNode.Parse(stream)!.AsObject();
    }
}

public sealed class RunningBackend : IAsyncDisposable
{
    readonly WebApplication app;
    readonly Store store;

    internal RunningBackend(WebApplication app)
    {
        this.app = app;
        store = app.Services.GetRequiredService<Store>();
        BaseAddress = app.Urls.First().TrimEnd('/') + "/";
    }

    public string BaseAddress { get; }
    public Uri BaseUri => new(BaseAddress);

    public IReadOnlyList<string> SentLinks
    {
        get { lock (store) return store.SentLinks.ToList(); }
    }

    public async ValueTask DisposeAsync()
    {
        await app.StopAsync();
        await app.DisposeAsync();
    }
}
