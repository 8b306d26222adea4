/*
 * Covers login, logout and authenticated requests against the test backend, watching TestApp's
 * simulated browser storage and the LoginStateChanged events. A token is kept in session storage
 * under the logintoken key, or in local storage when rememberMe is set. A token that is missing,
 * expired or revoked by the server ends in a forced logout event, and the request reports
 * unauthorized. The last test checks that the local and session storage services hold values
 * apart.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Velranex.Core.Dtos.User.Response;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Authentication;
using Velranex.Core.Models.General;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.General;
using Xunit;
using Change = Velranex.Core.Interfaces.Services.IAuthenticationService.LoginStateChangeType;

namespace Velranex.Core.Implementations.Tests
{
    public class AuthenticationTests
    {
        /// <summary>
        /// Storage key the tests read the login token from; it must match the key the
        /// authentication service writes.
        /// </summary>
        private const string Key = "logintoken";

        /// <summary>
        /// Subscribes before the action under test, so every state change after this point is
        /// recorded in order.
        /// </summary>
        private static List<Change> Watch(TestApp app)
        {
            var changes = new List<Change>();
            app.Authentication.LoginStateChanged += c => { changes.Add(c); return Task.CompletedTask; };
            return changes;
        }

        private static Task<BackendResult<List<UserRole>>> GetRoles(TestApp app) =>
            app.AuthenticatedApi.SendAuthenticatedRequest<List<UserRoleResponse>, List<UserRole>>(HttpMethod.Get, new() { "user", "role" });

        [Fact]
        public async Task LoginKeepsTokenWhereRememberMeSaysAndLogoutForgetsIt()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var changes = Watch(app);

            var token = await app.Authentication.Login("doctor", "doctor123");
            Assert.Equal(2, token.OwnerId);
            // Without rememberMe the token is written only to session storage; local storage stays
            // empty.
            Assert.Contains(token.Value, app.Browser.SessionStorage[Key]);
            Assert.Empty(app.Browser.LocalStorage);
            Assert.True(await app.Authentication.Logout(false));
            Assert.Empty(app.Browser.SessionStorage);
            // The old token is sent by hand through the unauthenticated client; the unauthorized
            // answer shows logout also revoked it on the server.
            var stale = await app.Api.SendRequest(HttpMethod.Get, new() { "user", "role" }, new() { ["Authorization"] = "Bearer " + token.Value });
            Assert.Equal(ApiResultType.unauthorized, stale.Type);

            token = await app.Authentication.Login("doctor", "doctor123", rememberMe: true);
            Assert.Contains(token.Value, app.Browser.LocalStorage[Key]);
            Assert.Empty(app.Browser.SessionStorage);
            // Logout(false) counts as a normal logout call, between the two AfterLogin events.
            Assert.Equal(new[] { Change.AfterLogin, Change.AfterNormalLogoutCall, Change.AfterLogin }, changes);
        }

        [Fact]
        public async Task WrongPasswordGivesNullAndLogicError()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var changes = Watch(app);
            var errors = new List<BackendResult>();
            Assert.Null(await app.Authentication.Login("admin", "wrong", onLogicError: TestApp.Record(errors)));
            Assert.Equal(ApiResult.authenticationFailed, Assert.Single(errors).Result);
            // A failed login raises no state change and leaves no token behind.
            Assert.Empty(changes);
            Assert.Null(await app.Authentication.GetLoginToken());
        }

        [Fact]
        public async Task AuthenticatedRequestSendsBearer()
        {
            await using var app = await TestApp.StartAsync();
            var roles = await GetRoles(app);
            Assert.Equal(ApiResult.success, roles.Result);
            Assert.Equal("Administrator", roles.Data[0].Name);

            var headers = new Dictionary<string, string> { ["Accept-Language"] = "en" };
            var path = new List<string> { "user", "role" };
            Assert.Equal(ApiResult.success, (await app.AuthenticatedApi.SendAuthenticatedRequest<List<UserRoleResponse>, List<UserRole>>(HttpMethod.Get, path, headers)).Result);
            // The same request through the generic, the Type-based and the untyped overload; each
            // must succeed with the caller's header dictionary.
            Assert.Equal(ApiResult.success, (await app.AuthenticatedApi.SendAuthenticatedRequest(typeof(List<UserRole>), typeof(List<UserRoleResponse>), HttpMethod.Get, path, headers)).Result);
            Assert.Equal(ApiResult.success, (await app.AuthenticatedApi.SendAuthenticatedRequest(HttpMethod.Get, path, headers)).Result);
            // The dictionary still holds only Accept-Language, so the bearer header is added
            // without changing the caller's headers.
            Assert.Equal("en", Assert.Single(headers).Value);
        }

        [Fact]
        public async Task MissingOrExpiredTokenIsNotSentAndLogsOut()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var changes = Watch(app);
            var none = await GetRoles(app);
            // With no token the result is authenticationFailed, unlike the plain error a server
            // rejection gives further down.
            Assert.Equal((ApiResult.authenticationFailed, ApiResultType.unauthorized), (none.Result, none.Type));

            var token = await app.Authentication.Login("admin", "admin123");
            // The expiry is moved into the past and written back to session storage, so the next
            // request finds an expired token.
            token.Expires = DateTime.UtcNow.AddMinutes(-1);
            await app.Storage.GetStorageService(StorageType.Session).SetItem(Key, token);
            var expired = await GetRoles(app);
            Assert.Equal((ApiResult.authenticationFailed, ApiResultType.unauthorized), (expired.Result, expired.Type));
            Assert.Null(await app.Authentication.GetLoginToken());
            // A forced logout is raised even with nobody logged in, then again when the expired
            // token is found.
            Assert.Equal(new[] { Change.AfterForcedLogout, Change.AfterLogin, Change.AfterForcedLogout }, changes);
        }

        [Fact]
        public async Task ServerRejectionForcesLogout()
        {
            await using var app = await TestApp.StartAsync();
            var changes = Watch(app);
            var token = await app.Authentication.GetLoginToken();
            // Logging out through the raw client revokes the token on the server while the client
            // still holds it.
            await app.Api.SendRequest(HttpMethod.Get, new() { "auth", "logout" }, new() { ["Authorization"] = "Bearer " + token.Value });

            var rejected = await GetRoles(app);
            Assert.Equal((ApiResult.error, ApiResultType.unauthorized), (rejected.Result, rejected.Type));
            Assert.Null(await app.Authentication.GetLoginToken());
            // A logout caused by the server is not counted as a manual one.
            Assert.False(app.Authentication.UserLoggedOutManually);
            Assert.Equal(new[] { Change.AfterForcedLogout }, changes);
        }

        [Fact]
        public async Task StorageServicesSetGetAndRemoveObjects()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var local = app.Storage.GetStorageService(StorageType.Local);
            var session = app.Storage.GetStorageService(StorageType.Session);

            // Both stores get the same key to show they are separate; the raw local entry is text
            // that contains the role's name.
            await local.SetItem("role", new UserRole { EntryId = 7, Name = "Nurse" });
            await session.SetItem("role", new UserRole { EntryId = 8, Name = "Guest" });
            Assert.Equal("Nurse", (await local.GetItem<UserRole>("role")).Name);
            Assert.Equal(8, (await session.GetItem<UserRole>("role")).EntryId);
            Assert.Contains("Nurse", app.Browser.LocalStorage["role"]);

            await local.RemoveItem("role");
            Assert.Null(await local.GetItem<UserRole>("role"));
            Assert.Equal("Guest", (await session.GetItem<UserRole>("role")).Name);
        }
    }
}
