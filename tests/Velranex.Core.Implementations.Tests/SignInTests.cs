/*
 * Covers the sign-in services besides the main login: the Eeszt kinds, which store a ticket in
 * local storage, and Neak login and logout. It also covers the event log the backend fills during
 * sign-ins and the relay that fetches a URL. An Eeszt ticket is removed by EesztLogout and also by
 * the app's own Logout, whatever its argument.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Models.Eeszt;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Interfaces.Services;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class SignInTests
    {
        /// <summary>
        /// Reads the ticket straight from local storage under the key EesztAuthenticationService
        /// writes; null means no ticket is stored.
        /// </summary>
        private static Task<EesztUserToken> StoredTicket(TestApp app) =>
            app.Storage.GetStorageService(StorageType.Local).GetItem<EesztUserToken>(EesztAuthenticationService.EESZT_TOKEN_STORAGE_KEY);

        [Fact]
        public async Task EesztSignInKindsStoreTheTicketAndLogoutRemovesIt()
        {
            await using var app = await TestApp.StartAsync();
            var password = await app.Eeszt.PasswordLogin("secret");
            Assert.False(string.IsNullOrEmpty(password?.Ticket));
            Assert.Equal(password.Ticket, (await StoredTicket(app)).Ticket);
            Assert.NotNull((await app.Eeszt.MotpLogin("123456"))?.Ticket);
            Assert.NotNull((await app.Eeszt.OtpLogin("123456", "secret"))?.Ticket);
            // EszigLoginInit returns an id built from the given name, and that id is then passed
            // to EszigLogin to finish the sign-in.
            var rid = await app.Eeszt.EszigLoginInit("clinic", "https://app.example/back");
            Assert.StartsWith("rid:clinic:", rid);
            var eszig = await app.Eeszt.EszigLogin(rid);
            Assert.Equal(eszig.Ticket, (await StoredTicket(app)).Ticket);

            Assert.True(await app.Eeszt.EesztLogout());
            Assert.Null(await StoredTicket(app));
        }

        [Fact]
        public async Task EesztEmptyCredentialIsRefused()
        {
            await using var app = await TestApp.StartAsync();
            var kept = await app.Eeszt.PasswordLogin("secret");
            var refused = new List<BackendResult>();
            // An empty second argument is refused through onLogicError, and the ticket from the
            // earlier password login stays stored.
            Assert.Null(await app.Eeszt.OtpLogin("123456", "", onLogicError: TestApp.Record(refused)));
            Assert.Single(refused);
            Assert.Equal(kept.Ticket, (await StoredTicket(app)).Ticket);
        }

        [Fact]
        public async Task AppLogoutClearsTheEesztTicket()
        {
            await using var app = await TestApp.StartAsync();
            await app.Eeszt.PasswordLogin("secret");
            Assert.True(await app.Authentication.Logout(false));
            Assert.Null(await StoredTicket(app));

            // The first logout signed the user out, so the test logs in again before checking that
            // Logout(true) also removes the ticket.
            await app.Authentication.Login("admin", "admin123");
            await app.Eeszt.PasswordLogin("secret");
            Assert.NotNull(await StoredTicket(app));
            Assert.True(await app.Authentication.Logout(true));
            Assert.Null(await StoredTicket(app));
        }

        [Fact]
        public async Task NeakLoginAndLogout()
        {
            await using var app = await TestApp.StartAsync();
            var login = await app.Neak.NeakLogin();
            Assert.False(string.IsNullOrEmpty(login?.Token));
            // An unknown token fails to log out; only the token NeakLogin returned is accepted.
            Assert.False(await app.Neak.NeakLogout("unknown"));
            Assert.True(await app.Neak.NeakLogout(login.Token));
        }

        [Fact]
        public async Task EventLogListsFindsAndCountsBackendEvents()
        {
            await using var app = await TestApp.StartAsync();
            await app.Neak.NeakLogin();
            var entries = await app.EventLog.Get();
            // The signed-in start logs in as admin, so that entry comes first, followed by the
            // Neak sign-in.
            Assert.Equal(new[] { "Login: admin", "NEAK sign-in: user 1" }, entries.Select(e => e.Message));
            Assert.Equal("NEAK sign-in: user 1", (await app.EventLog.GetById(entries[1].EntryId)).Message);
            Assert.Null(await app.EventLog.GetById(999));
            Assert.Equal(2, await app.EventLog.GetCount());
            // A filter on Message narrows the count to the admin login entry.
            Assert.Equal(1, await app.EventLog.GetCount(QueryObject.CreateNew().AddFilter("Message", "Login: admin")));
        }

        [Fact]
        public async Task RelayReturnsAFileOfTheOwnSite()
        {
            await using var app = await TestApp.StartAsync();
            // The relay fetches a file served by the test site itself; its text must equal the
            // file on disk under TestApp.Wwwroot.
            var text = await app.Relay.Get(app.Backend.BaseAddress + "appsettings.json");
            Assert.Equal(File.ReadAllText(Path.Combine(TestApp.Wwwroot, "appsettings.json")), text);
        }
    }
}
