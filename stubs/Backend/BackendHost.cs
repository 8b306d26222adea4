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
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = Directory.GetCurrentDirectory() });
        builder.WebHost.UseUrls(urls ?? builder.Configuration["urls"] ?? DefaultUrls);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        var root = Path.GetFullPath(wwwrootPath ?? builder.Configuration["wwwroot"] ?? FindWwwroot(builder.Environment.ContentRootPath));
        builder.Services.AddSingleton(new Store(LoadSeed(), root));
        var app = builder.Build();
        Api.Map(app, root);
        Console.WriteLine($"[Backend stub] site root: {root}{(Directory.Exists(root) ? "" : " (missing, static files disabled)")}");
        return app;
    }

    public static string FindWwwroot(string contentRoot)
    {
        foreach (var start in new[] { contentRoot, AppContext.BaseDirectory })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "src", "Velranex.Core.Implementations.csproj")))
                    return Path.Combine(d.FullName, "src", "wwwroot");
        return Path.Combine(contentRoot, "wwwroot");
    }

    static JsonObject LoadSeed()
    {
        var file = Path.Combine(Path.GetDirectoryName(typeof(BackendHost).Assembly.Location) ?? AppContext.BaseDirectory, "seed.json");
        using var stream = File.Exists(file) ? File.OpenRead(file) : typeof(BackendHost).Assembly.GetManifestResourceStream("seed.json");
        return JsonNode.Parse(stream)!.AsObject();
    }
}

public sealed class RunningBackend : IAsyncDisposable
{
    readonly WebApplication app;
    readonly Store store;
    bool stopped;

    internal RunningBackend(WebApplication app)
    {
        this.app = app;
        store = app.Services.GetRequiredService<Store>();
        BaseAddress = app.Urls.First().TrimEnd('/') + "/";
    }

    public string BaseAddress { get; }
    public Uri BaseUri => new(BaseAddress);
    public string WwwrootPath => store.Root;

    public IReadOnlyList<string> SentLinks
    {
        get { lock (store) return store.SentLinks.ToList(); }
    }

    public async Task StopAsync()
    {
        if (stopped) return;
        stopped = true;
        await app.StopAsync();
    }

    public async ValueTask DisposeAsync()
    {
        await StopAsync();
        await app.DisposeAsync();
    }
}
