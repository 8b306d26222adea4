/*
 * Builds every client service over a newly started backend and an in-memory browser, wired the way
 * the application wires them, so each test gets its own separate instance. StartAsync starts the
 * backend first and reads configuration from the served web root. It then constructs each service
 * after the services it takes, and logs in unless told not to. The static mapper is shared across
 * instances, and disposing an instance shuts its backend down, so tests hold it with await using.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AutoMapper;
using AutoMapper.Extensions.ExpressionMapping;
using Microsoft.Extensions.Configuration;
using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Stubs.Backend;
using Velranex.Stubs.Browser;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Velranex.Core.Implementations.Tests
{
    /// <summary>
    /// The library's services joined as the app joins them, over a fresh in-process backend
    /// stand-in (seeded users: 1 admin/admin123, 2 doctor/doctor123, 3 patient/patient123) and an
    /// in-memory browser.
    /// </summary>
    public sealed class TestApp : IAsyncDisposable
    {
        /// <summary>
        /// CallerFilePath gives the default argument the full path of this source file at build
        /// time, so the web root is found as src/wwwroot two levels above the test project's
        /// folder, whatever the working directory is when tests run.
        /// </summary>
        public static readonly string Wwwroot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "../../src/wwwroot"));

        private static string SourceFile([CallerFilePath] string path = "") => path;

        /// <summary>
        /// Built once for the whole test run and shared by every TestApp and by tests that build
        /// their own services; expression mapping is added alongside the core profile.
        /// </summary>
        public static IMapper Mapper { get; } = new MapperConfiguration(cfg =>
        {
            cfg.AddExpressionMapping();
            cfg.AddProfile<CoreMapperDefinitions>();
        }).CreateMapper();

        public RunningBackend Backend { get; private set; }
        public IConfiguration Configuration { get; private set; }
        public ClinSysConfiguration Environment { get; private set; }
        /// <summary>
        /// Each instance gets its own browser, and Storage is built over it, so stored items such
        /// as the cached own user never carry over from one test to the next.
        /// </summary>
        public BrowserJSRuntime Browser { get; } = new();
        public StorageServiceFactory Storage { get; private set; }
        public ErrorService Errors { get; } = new();
        public LocalizationService Localization { get; private set; }
        public ApiClientServiceV2 Api { get; private set; }
        public AuthenticationService Authentication { get; private set; }
        public AuthenticatedApiClientServiceV2 AuthenticatedApi { get; private set; }
        public AttachmentService Attachments { get; private set; }
        public UserService Users { get; private set; }
        public BaseService Bases { get; private set; }
        public UserRoleService Roles { get; private set; }
        public UserRelationshipTypeService RelationshipTypes { get; private set; }
        public UserRelationshipService Relationships { get; private set; }
        public UserCreationPackageService CreationPackages { get; private set; }
        public RegistrationPackageService RegistrationPackages { get; private set; }
        public EesztAuthenticationService Eeszt { get; private set; }
        public NeakAuthenticationService Neak { get; private set; }
        public LogReaderService EventLog { get; private set; }
        public HttpRelayService Relay { get; private set; }
        public UiService Ui { get; private set; }

        /// <summary>
        /// Starts the backend and the services; logs in as admin unless asked not to.
        /// </summary>
        public static async Task<TestApp> StartAsync(bool login = true, bool initializeLocalization = true)
        {
            var app = new TestApp();
            app.Backend = await BackendHost.StartAsync(Wwwroot);
            // Configuration is read from the same appsettings.json the backend serves, and the
            // site address comes from the backend, so the backend must be running before either is
            // built.
            app.Configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(Wwwroot, "appsettings.json")).Build();
            app.Environment = new ClinSysConfiguration { SiteBaseAddress = app.Backend.BaseAddress, Configuration = app.Configuration };
            app.Localization = new LocalizationService(app.Configuration, app.Environment, new TextTemplateService());
            // When initializeLocalization is false the localization service is left as
            // constructed, with no culture loaded.
            if (initializeLocalization)
            {
                await app.Localization.Initalize(new CultureInfo("en"));
            }

            app.Storage = new StorageServiceFactory(new JavaScriptService(app.Browser));
            // The trailing slash in api/ matters: relative request paths are resolved under it
            // rather than replacing its last segment.
            app.Api = new ApiClientServiceV2(new HttpClient { BaseAddress = new Uri(app.Backend.BaseUri, "api/") }, Mapper, app.Localization);
            app.Authentication = new AuthenticationService(app.Storage, app.Api, app.Errors);
            // Services that need a logged-in user go through AuthenticatedApi, which pairs the
            // plain client with Authentication; RegistrationPackages takes only the plain client,
            // so it works without a login.
            app.AuthenticatedApi = new AuthenticatedApiClientServiceV2(app.Api, app.Authentication);
            app.Attachments = new AttachmentService(app.AuthenticatedApi, app.Errors);
            app.Users = new UserService(app.Environment, app.AuthenticatedApi, app.Api, app.Storage, app.Attachments, app.Authentication, app.Errors, Mapper);
            app.Bases = new BaseService(app.AuthenticatedApi, app.Api, app.Errors);
            app.Roles = new UserRoleService(app.AuthenticatedApi, app.Errors, Mapper);
            app.RelationshipTypes = new UserRelationshipTypeService(app.AuthenticatedApi, app.Errors, Mapper);
            // Relationships takes Users and RelationshipTypes, so those must be built before it.
            app.Relationships = new UserRelationshipService(app.AuthenticatedApi, app.Errors, Mapper, app.Users, app.RelationshipTypes);
            app.CreationPackages = new UserCreationPackageService(app.AuthenticatedApi, app.Errors, Mapper);
            app.RegistrationPackages = new RegistrationPackageService(app.Api, app.Errors, Mapper);
            app.Eeszt = new EesztAuthenticationService(app.Storage, app.AuthenticatedApi, app.Errors, Mapper, app.Authentication);
            app.Neak = new NeakAuthenticationService(app.AuthenticatedApi, app.Errors, Mapper);
            app.EventLog = new LogReaderService(app.AuthenticatedApi, app.Errors);
            app.Relay = new HttpRelayService(app.AuthenticatedApi, app.Errors);
            app.Ui = new UiService(app.AuthenticatedApi, app.Errors);
            if (login)
            {
                // A failed admin login fails the calling test here, before any of its own
                // assertions run.
                Assert.NotNull(await app.Authentication.Login("admin", "admin123"));
            }

            return app;
        }

        /// <summary>
        /// A callback that keeps every result it is called with.
        /// </summary>
        public static BackendResultDelegate Record(List<BackendResult> results) => result =>
        {
            results.Add(result);
            return Task.CompletedTask;
        };

        /// <summary>
        /// Eeszt is the only service disposed here; the backend is shut down last.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            Eeszt?.Dispose();
            await Backend.DisposeAsync();
        }
    }
}
