/*
 * Checks UiService as the logged-in admin sees it: which scope types and scopes are offered, how
 * settings for the current scope become models, and that clearing or choosing another scope leaves
 * no models. The static constructor registers DashboardSettings in the process-wide
 * IUiService.ModelTypes before any test runs, which is what lets its settings come back as that
 * type. The last test covers ModelPluginContainer alone, with no backend.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velranex.Core.Implementations.Plugin;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Interfaces;
using Velranex.Core.Models.UI;
using Velranex.Core.Shared.UI;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class UiServiceTests
    {
        public class DashboardSettings : UiSettingsModel
        {
            public bool ShowChart { get; set; }
        }

        private class Patient : IPluginableModel { }
        private class Doctor : IPluginableModel { }
        private class PatientPlugin : IModelPlugin<Patient> { }

        /// <summary>
        /// Runs once, before the first test of this class; the registration stays for the rest of
        /// the run because ModelTypes is static.
        /// </summary>
        static UiServiceTests()
        {
            IUiService.ModelTypes.Add(typeof(DashboardSettings));
        }

        [Fact]
        public async Task ScopeTypesAndScopes()
        {
            await using var app = await TestApp.StartAsync();
            // Assert.Equal on sequences checks order too, so Neutral must come before User.
            Assert.Equal(new[] { UIScopeType.Neutral, UIScopeType.User }, await app.Ui.GetAvailableScopeTypes());
            var scope = Assert.Single(await app.Ui.GetAvailableScopes());
            Assert.Equal((UIScopeType.User, "1", "1"), (scope.ScopeType, scope.ScopeId, scope.RoleId));
        }

        [Fact]
        public async Task ScopeSettingsMapRegisteredTypesAndUnknownToEmpty()
        {
            await using var app = await TestApp.StartAsync();
            var scope = (await app.Ui.GetAvailableScopes()).Single();
            await app.Ui.SetCurrentScope(scope);
            Assert.Same(scope, app.Ui.CurrentScope);
            Assert.True(Assert.IsType<DashboardSettings>(app.Ui.Models["DashboardSettings"]).ShowChart);
            // A module with no registered type maps to the one shared Empty instance, checked by
            // reference.
            Assert.Same(UiSettingsModel.Empty, app.Ui.Models["UnknownModule"]);

            app.Ui.ClearCurrentScope();
            Assert.Empty(app.Ui.Models);

            // A user scope other than the one offered (user 2 instead of 1) loads no models.
            await app.Ui.SetCurrentScope(new ScopeSummary { ScopeType = UIScopeType.User, ScopeId = "2" });
            Assert.Empty(app.Ui.Models);
        }

        [Fact]
        public async Task NeutralScopeLoadsMergedSettings()
        {
            await using var app = await TestApp.StartAsync();
            // A neutral scope loads settings even with an id that was never among the offered
            // scopes.
            await app.Ui.SetCurrentScope(new ScopeSummary { ScopeType = UIScopeType.Neutral, ScopeId = "9" });
            Assert.True(Assert.IsType<DashboardSettings>(app.Ui.Models["DashboardSettings"]).ShowChart);
            Assert.Same(UiSettingsModel.Empty, app.Ui.Models["UnknownModule"]);
        }

        [Fact]
        public void PluginsAreKeptPerModelType()
        {
            var container = new ModelPluginContainer();
            // With nothing registered the query gives null, not an empty list.
            Assert.Null(container.QueryModelPlugin<Patient>());
            var first = new PatientPlugin();
            var second = new PatientPlugin();
            container.RegisterModelPlugin(first);
            container.RegisterModelPlugin(second);
            // Registrations add up in order, and two instances of the same plugin type are both
            // kept.
            Assert.Equal(new IModelPlugin<Patient>[] { first, second }, container.QueryModelPlugin<Patient>());
            Assert.Null(container.QueryModelPlugin<Doctor>());
            // The explicit type argument is needed because null carries no type; a null plugin is
            // rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => container.RegisterModelPlugin<Patient>(null));
        }
    }
}
