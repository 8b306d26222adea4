/*
 * Runs UserService and the services around it end to end against a fresh TestApp per test, so the
 * three seeded users are always present and a newly created user always gets id 4. The tests cover
 * creating, finding, deleting and renaming users, the own user cached in local storage, profile
 * updates that send only changed members, preferences, password changes, registration, and profile
 * pictures with their fallbacks. Failures reported through error callbacks are gathered with
 * TestApp.Record and checked by their ApiResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Velranex.Core.Dtos.User.Request;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Models.User.Preferences;
using Velranex.Core.Models.User.Profile;
using Velranex.Core.Models.User.Registration;
using Velranex.Core.Shared.Attachment;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.User;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class UserServiceTests
    {
        /// <summary>
        /// Login returns null on failure; a successful login also switches the app's current user,
        /// so later authenticated calls run as that user.
        /// </summary>
        private static async Task<bool> CanLogin(TestApp app, string username, string password) =>
            await app.Authentication.Login(username, password) != null;

        [Fact]
        public async Task CreateListCountBaseDataDeleteEditUsernameAndResetPassword()
        {
            await using var app = await TestApp.StartAsync();
            var created = await app.Users.CreateUser(new CreateUser { Username = "nurse", Password = "nurse123" });
            // The seeded users hold ids 1 to 3, so the first created user gets 4, and the count
            // below is 3 + 1 = 4.
            Assert.Equal((4, "nurse"), (created.EntryId, created.Username));

            var found = await app.Users.GetUsers(QueryObject.CreateNew().AddFilter("Username", "nurse"));
            Assert.Equal(4, Assert.Single(found).EntryId);
            Assert.Equal(4, await app.Users.GetUsersCount());
            Assert.Equal("doctor", (await app.Users.GetUserBaseDataById(2)).Username);

            Assert.True(await app.Users.DeleteUser(4));
            Assert.Equal(3, await app.Users.GetUsersCount());
            // Looking up a deleted id gives null rather than an error.
            Assert.Null(await app.Users.GetUserBaseDataById(4));

            // Renaming keeps the password, ResetPassword returns the newly generated one, and the
            // deleted user can no longer log in.
            Assert.True(await app.Users.EditUsername(3, "patient2"));
            var password = await app.Users.ResetPassword(2);
            Assert.NotEmpty(password);
            Assert.True(await CanLogin(app, "patient2", "patient123"));
            Assert.True(await CanLogin(app, "doctor", password));
            Assert.False(await CanLogin(app, "nurse", "nurse123"));
        }

        [Fact]
        public async Task OwnUserIsCachedForItsOwnerOnly()
        {
            await using var app = await TestApp.StartAsync();
            var store = app.Storage.GetStorageService(StorageType.Local);
            Assert.Equal("admin", (await app.Users.GetOwnUser()).Username);
            // GetOwnUser stores what it fetched under the local storage key ownUser.
            Assert.Equal("admin", (await store.GetItem<User>("ownUser")).Username);

            // Overwriting the cache with the same EntryId as the logged-in admin shows that a
            // matching cached user is returned without asking the backend.
            await store.SetItem("ownUser", new User { EntryId = 1, Username = "cached" });
            Assert.Equal("cached", (await app.Users.GetOwnUser()).Username);

            // After switching to user 2 the cached entry with id 1 no longer matches, so the user
            // is fetched again and the cache is replaced.
            await app.Authentication.Login("doctor", "doctor123");
            Assert.Equal("doctor", (await app.Users.GetOwnUser()).Username);
            Assert.Equal(2, (await store.GetItem<User>("ownUser")).EntryId);
        }

        [Fact]
        public async Task ProfilesGetAndUpdateOnlyChangedMembers()
        {
            await using var app = await TestApp.StartAsync();
            Assert.Equal(1, (await app.Users.GetUserProfile()).EntryId);
            var old = await app.Users.GetUserProfile(2);
            Assert.Equal((2, (int?)null), (old.EntryId, old.ProfilePictureId));

            var sent = new List<string>();
            // A second UserService, identical except for an HttpClient whose handler records PATCH
            // bodies, shows exactly what the update sends.
            var api = new ApiClientServiceV2(new HttpClient(new Recorder(sent)) { BaseAddress = new Uri(app.Backend.BaseUri, "api/") }, TestApp.Mapper, app.Localization);
            var users = new UserService(app.Environment, new AuthenticatedApiClientServiceV2(api, app.Authentication), api, app.Storage, app.Attachments, app.Authentication, app.Errors, TestApp.Mapper);
            // Of the two changes, EntryId 2 to 9 and ProfilePictureId null to 5, only the picture
            // is sent; the user to update comes from the first argument.
            Assert.True(await users.UpdateUserProfile(2, old, new UserProfile { EntryId = 9, ProfilePictureId = 5 }));

            Assert.Equal("{\"ProfilePictureId\":5}", Assert.Single(sent));
            // Reading back through the ordinary service confirms the backend stored the change for
            // user 2.
            Assert.Equal(5, (await app.Users.GetUserProfile(2)).ProfilePictureId);
        }

        /// <summary>
        /// Wraps a real HttpClientHandler, so every request still reaches the backend after its
        /// PATCH body has been read.
        /// </summary>
        private sealed class Recorder(List<string> bodies) : DelegatingHandler(new HttpClientHandler())
        {
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
            {
                if (request.Method == HttpMethod.Patch) bodies.Add(await request.Content.ReadAsStringAsync(token));
                return await base.SendAsync(request, token);
            }
        }

        [Fact]
        public async Task PreferencesGetAndSetLanguageAndNotifications()
        {
            await using var app = await TestApp.StartAsync();
            Assert.Equal("hu", (await app.Users.GetUserPreferences(2)).PreferredLanguage);
            Assert.True(await app.Users.SetOwnLanguagePreferences("hu"));
            Assert.True(await app.Users.SetOwnNotificationPreferences(new NotificationSettings { Enabled = true }));

            var own = await app.Users.GetOwnUserPreferences();
            Assert.Equal(("hu", true), (own.PreferredLanguage, own.NotificationPreferences.Enabled));
            // Changing only notifications for user 2 leaves its language as it was.
            Assert.True(await app.Users.SetNotificationPreferences(2, new NotificationSettings { Enabled = false }));
            var doctor = await app.Users.GetUserPreferences(2);
            Assert.Equal(("hu", false), (doctor.PreferredLanguage, doctor.NotificationPreferences.Enabled));
        }

        [Fact]
        public async Task PasswordChangeDirectAndByLink()
        {
            // Runs without a login: changing a password with the old one and requesting or using a
            // reset token need none.
            await using var app = await TestApp.StartAsync(login: false);
            Assert.True(await app.Users.ChangeUserPassword(new PasswordChange { Username = "doctor", OldPassword = "doctor123", NewPassword = "d-new" }));
            Assert.True(await CanLogin(app, "doctor", "d-new"));

            Assert.True(await app.Users.RequestChangeUserPassword("patient", "http://site/reset"));
            // SentLinks holds every reset link the backend has issued; the given address comes
            // back with a token query parameter.
            var link = Assert.Single(app.Backend.SentLinks);
            Assert.StartsWith("http://site/reset?token=", link);
            // The token is everything after token= in the link.
            Assert.True(await app.Users.ChangeUserPasswordToken(link.Split("token=")[1], "p-new"));
            Assert.True(await CanLogin(app, "patient", "p-new"));

            var errors = new List<BackendResult>();
            // An unknown username reports entryNotFound through onLogicError, returns false, and
            // issues no second link.
            Assert.False(await app.Users.RequestChangeUserPassword("nobody", "http://site/reset", onLogicError: TestApp.Record(errors)));
            Assert.Equal(ApiResult.entryNotFound, Assert.Single(errors).Result);
            Assert.Single(app.Backend.SentLinks);
        }

        [Fact]
        public async Task RegistrationFieldsSelfRegistrationAndUserRegistration()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var fields = await app.RegistrationPackages.GetRegistrationFields("patient");
            // The patient code asks for username and password as required and email as optional,
            // in this order.
            Assert.Equal(new[] { (UserCreationField.Username, true), (UserCreationField.Password, true), (UserCreationField.Email, false) },
                fields.Select(x => (x.Field, x.Required)));

            Assert.True(await app.Users.Registration(new SelfRegistration
            {
                RegistrationCode = "patient",
                RequiredRegistrationFields = new Dictionary<UserCreationField, object> { [UserCreationField.Username] = "selfie", [UserCreationField.Password] = "s1" },
                OptionalRegistrationFields = new Dictionary<UserCreationField, object> { [UserCreationField.Email] = "s@x.hu" },
            }));
            Assert.True(await CanLogin(app, "selfie", "s1"));

            var errors = new List<BackendResult>();
            // Leaving out the required password makes the registration fail with validationError
            // through onSyntaxError.
            Assert.False(await app.Users.Registration(new SelfRegistration
            {
                RegistrationCode = "patient",
                RequiredRegistrationFields = new Dictionary<UserCreationField, object> { [UserCreationField.Username] = "half" },
            }, onSyntaxError: TestApp.Record(errors)));
            Assert.Equal(ApiResult.validationError, Assert.Single(errors).Result);

            // UserRegistration takes no registration code and also works without a login.
            Assert.True(await app.Users.UserRegistration(new UserRegistration { Username = "reg", Password = "r1" }));
            Assert.True(await CanLogin(app, "reg", "r1"));
        }

        [Fact]
        public void SelfRegistrationMapsRequiredAndOptionalFieldsTogether()
        {
            // Checks the mapping alone, with no backend: the required and optional dictionaries
            // are merged into one RegistrationFields dictionary.
            var request = TestApp.Mapper.Map<RegistrationRequest>(new SelfRegistration
            {
                RegistrationCode = "patient",
                RequiredRegistrationFields = new Dictionary<UserCreationField, object> { [UserCreationField.Username] = "u", [UserCreationField.Password] = "p" },
                OptionalRegistrationFields = new Dictionary<UserCreationField, object> { [UserCreationField.Email] = "e" },
            });
            Assert.Equal("patient", request.RegistrationCode);
            Assert.Equal(new Dictionary<UserCreationField, object> { [UserCreationField.Username] = "u", [UserCreationField.Password] = "p", [UserCreationField.Email] = "e" },
                request.RegistrationFields);
        }

        private static void AssertImage(byte[] data, string type, (byte[] data, string mimeType) actual)
        {
            Assert.Equal(data, actual.data);
            Assert.Equal(type, actual.mimeType);
        }

        [Fact]
        public async Task ProfilePictureFromAttachmentSiteDefaultAndBuiltInFallback()
        {
            await using var app = await TestApp.StartAsync();
            var png = File.ReadAllBytes(Path.Combine(TestApp.Wwwroot, "Images/default_profile_pic.png"));
            var jpeg = new byte[] { 0xFF, 0xD8, 0xFF, 1, 2, 3 };
            // The upload returns a nullable id, hence id.Value below; the bytes are stored as a
            // profile picture of user 1.
            var (id, _) = await app.Attachments.UploadFile(new MemoryStream(jpeg), "image/jpeg", AttachmentType.ProfilePicture, 1);

            AssertImage(jpeg, "image/jpeg", await app.Users.GetProfilePicture(id.Value));
            // The default picture is the PNG in the served Images folder, so it matches the file
            // read from the web root.
            AssertImage(png, "image/png", await app.Users.GetDefaultProfilePicture());
            // An unknown attachment id falls back to the default picture; the callback ignores the
            // reported error.
            AssertImage(png, "image/png", await app.Users.GetProfilePicture(999, onLogicError: _ => Task.CompletedTask));

            // Users holds this same Environment object, so moving the site address to a path that
            // does not exist makes the default picture fail to load and the built-in SVG is
            // returned instead.
            app.Environment.SiteBaseAddress = app.Backend.BaseAddress + "missing/";
            var (svg, type) = await app.Users.GetDefaultProfilePicture();
            Assert.Equal("image/svg+xml", type);
            Assert.Contains("<svg", System.Text.Encoding.UTF8.GetString(svg));
        }
    }
}
