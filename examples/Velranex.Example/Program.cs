// The caller's part, as the app does it: wires the library's services over a browser and a
// backend, then logs in, reads its own user, a base catalogue and a localized string, and logs out.
// Usage: dotnet run --project examples/Velranex.Example [-- BACKEND_API_URL]
// (default: Backend:BaseUrl of src/wwwroot/appsettings.json)
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using AutoMapper;
using AutoMapper.Extensions.ExpressionMapping;
using Microsoft.Extensions.Configuration;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.Language;
using Velranex.Stubs.Browser;

// Builds the library's services by hand over one settings file and one backend address, then runs
// a short session against that backend and prints each outcome. The mapper and the localization
// service are made first because the API client takes both. The authenticated client wraps the
// plain client together with the authentication service, and the user and base services take both
// clients. The reads run after login, and logout comes last. The settings path is resolved from
// this source file's own location, so the working directory does not matter.
var settingsFile = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "../../src/wwwroot/appsettings.json"));
var config = new ConfigurationBuilder().AddJsonFile(settingsFile).Build();
// A first command-line argument overrides Backend:BaseUrl; without one, the configured value is
// used.
var backendUrl = args.Length > 0 ? args[0] : config.GetSection("Backend").Get<BackendSettings>().BaseUrl;
var siteUrl = new Uri(new Uri(backendUrl), "/").ToString();

var mapper = new MapperConfiguration(cfg =>
{
    cfg.AddExpressionMapping();
    cfg.AddProfile<CoreMapperDefinitions>();
}).CreateMapper();
var environment = new ClinSysConfiguration { SiteBaseAddress = siteUrl, Configuration = config };
var localization = new LocalizationService(config, environment, new TextTemplateService());
// Awaited before the API client is built, since that client is handed this same instance.
await localization.Initalize(new CultureInfo("en"));

var api = new ApiClientServiceV2(new HttpClient { BaseAddress = new Uri(backendUrl) }, mapper, localization);
var storage = new StorageServiceFactory(new JavaScriptService(new BrowserJSRuntime()));
var errors = new ErrorService();
var authentication = new AuthenticationService(storage, api, errors);
var authenticatedApi = new AuthenticatedApiClientServiceV2(api, authentication);
var users = new UserService(environment, authenticatedApi, api, storage, new AttachmentService(authenticatedApi, errors), authentication, errors, mapper);
var bases = new BaseService(authenticatedApi, api, errors);

// The callback must return a Task, because BackendResultDelegate is asynchronous, so it returns a
// completed one after printing.
var token = await authentication.Login("admin", "admin123", onLogicError: r => { Console.WriteLine($"Login refused: {r.Result}"); return System.Threading.Tasks.Task.CompletedTask; });
// A null token means the login failed; the "u" format prints the expiry as a sortable universal
// time.
Console.WriteLine($"Logged in: {token != null}, token valid until {token?.Expires:u}");
var me = await users.GetOwnUser();
Console.WriteLine($"Own user: #{me?.EntryId} {me?.Username}");
foreach (var county in await bases.GetBase<County>())
{
    Console.WriteLine($"County: #{county.EntryId} {county.Name}");
}
// Asks for the Hungarian text of the selected entry, with "User" and 7 passed as its arguments.
Console.WriteLine($"Localized (hu): {localization.GetString<CoreLanguageModel>(new CultureInfo("hu"), x => x.General.EntryNotFound, "User", 7)}");
Console.WriteLine($"Logged out: {await authentication.Logout(false)}");

// CallerFilePath fills in this source file's path at build time; the default is never used when
// the function is called without arguments.
static string SourceFile([CallerFilePath] string path = "") => path;
