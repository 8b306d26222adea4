/*
 * Exercises the API client against a backend started by TestApp. It covers typed requests
 * converted into models, problem responses turned into validation errors, and status codes with
 * and without a body. It also covers raw string, byte and stream payloads, and a connection that
 * cannot be made. Each test starts its own app with await using, so backend and storage state stay
 * within that test; login: false starts it with no signed-in user. The last two tests drive
 * ErrorService directly: each result kind must reach exactly one callback, and the static default
 * processors run only where no callback is passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Velranex.Core.Dtos.Base;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.General;
using Velranex.Core.Models.User;
using Velranex.Core.Shared.Attachment;
using Velranex.Core.Shared.General;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class ApiClientTests
    {
        [Fact]
        public async Task TypedRequestWithoutMappingFuncMapsThroughAutoMapper()
        {
            await using var app = await TestApp.StartAsync(login: false);
            // No mapping function is passed, so the client's mapper turns the response list into
            // County models; the asserted names and the second entry's id show that order and
            // fields survived the conversion.
            var result = await app.Api.SendRequest<List<CountyResponse>, List<County>>(HttpMethod.Get, new() { "base", "public", "county" });
            Assert.Equal(ApiResult.success, result.Result);
            Assert.Equal(new[] { "Baranya", "Pest", "Somogy" }, result.Data.Select(c => c.Name));
            Assert.Equal(2, result.Data[1].EntryId);
        }

        [Fact]
        public async Task ProblemJsonGivesValidationErrorNamedAfterRequestBody()
        {
            await using var app = await TestApp.StartAsync();
            var errors = new List<BackendResult>();
            // The backend rejects an empty role name; Create does not throw but returns null and
            // reports the problem through the syntax-error callback.
            Assert.Null(await app.Roles.Create(new UserRole { Name = "" }, onSyntaxError: TestApp.Record(errors)));
            var error = Assert.Single(errors);
            Assert.Equal(ApiResult.validationError, error.Result);
            // Instance names the request body type, UserRoleRequest, not the model type UserRole.
            Assert.Equal("UserRoleRequest", error.JsonSyntaxError.Instance);
            Assert.Contains("Name", error.JsonSyntaxError.Errors.Keys);
            // The role count staying at two shows the rejected create stored nothing.
            Assert.Equal(2, (await app.Roles.Get()).Count);
        }

        [Fact]
        public async Task StatusWithoutBodyAndUnknownStatus()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var notFound = await app.Api.SendRequest(HttpMethod.Get, new() { "base", "public", "county", "none" });
            // A missing county comes back as a plain error with the notFound type, not as
            // entryNotFound.
            Assert.Equal((ApiResult.error, ApiResultType.notFound), (notFound.Result, notFound.Type));

            // A second client on the backend's BaseUri, with the shared test mapper and
            // localization, requests a static image.
            var site = new ApiClientServiceV2(new HttpClient { BaseAddress = app.Backend.BaseUri }, TestApp.Mapper, app.Localization);
            // The Range header asks for the first four bytes, so the server answers with a
            // partial-content status; the client has no case for it and reports unknownError with
            // the internalError type.
            var partial = await site.SendRequest(HttpMethod.Get, new() { "Images", "default_profile_pic.png" }, new() { ["Range"] = "bytes=0-3" });
            Assert.Equal((ApiResult.unknownError, ApiResultType.internalError), (partial.Result, partial.Type));
        }

        [Fact]
        public async Task RawPayloadsCarryTheirContentType()
        {
            await using var app = await TestApp.StartAsync();
            // The same text attachment is then read back as string, byte array and stream, and
            // every form must carry the text/plain content type next to its data.
            var (id, ok) = await app.Attachments.UploadFile(new MemoryStream(Encoding.UTF8.GetBytes("hello")), "text/plain", AttachmentType.FormSchema, 1);
            Assert.True(ok);
            var path = new List<string> { "document", "attachment", id.ToString() };

            var text = await app.AuthenticatedApi.SendAuthenticatedRequest<string, string>(HttpMethod.Get, path);
            Assert.Equal(("hello", "text/plain"), (text.Data, text.ContentType));
            var bytes = await app.AuthenticatedApi.SendAuthenticatedRequest<byte[], byte[]>(HttpMethod.Get, path);
            Assert.Equal(("hello", "text/plain"), (Encoding.UTF8.GetString(bytes.Data), bytes.ContentType));
            var stream = await app.AuthenticatedApi.SendAuthenticatedRequest<Stream, Stream>(HttpMethod.Get, path);
            // The stream is read only after SendAuthenticatedRequest has returned, so Data has to
            // stay readable past the call.
            Assert.Equal(("hello", "text/plain"), (await new StreamReader(stream.Data).ReadToEndAsync(), stream.ContentType));
        }

        [Fact]
        public async Task TransportFailureGivesLocalizedSystemError()
        {
            await using var app = await TestApp.StartAsync(login: false);
            // Port 0 lets the operating system pick a free port; stopping the listener at once
            // leaves a port where nothing listens, so the request fails while connecting.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var api = new ApiClientServiceV2(new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/api/") }, TestApp.Mapper, app.Localization);

            var result = await api.SendRequest<List<CountyResponse>, List<County>>(HttpMethod.Get, new() { "base", "public", "county" });
            Assert.Equal((ApiResult.systemError, ApiResultType.systemError), (result.Result, result.Type));
            // The message comes from localization, in English because no user language was set.
            Assert.Equal("The server cannot be reached.", result.Parameters[ApiResultParameter.SystemErrorMessage]);
        }

        [Fact]
        public async Task ErrorServiceCallsOneCallbackPerOutcome()
        {
            var called = new List<string>();
            // Each callback adds its own name, so the final list shows which callback ran for each
            // result, in order.
            BackendResultDelegate Note(string name) => _ => { called.Add(name); return Task.CompletedTask; };
            // One result from each category: success, a logic error, a syntax error and an
            // unspecified error.
            foreach (var result in new[] { ApiResult.success, ApiResult.entryNotFound, ApiResult.parsingError, ApiResult.systemError })
            {
                await new ErrorService().ProcessCallbacks(new BackendResult { Result = result }, Note("success"), Note("logic"), Note("syntax"), Note("other"));
            }
            Assert.Equal(new[] { "success", "logic", "syntax", "other" }, called);
        }

        [Fact]
        public async Task ErrorServiceDefaultsOnlyWithoutCallback()
        {
            var called = new List<string>();
            BackendResultDelegate Note(string name) => _ => { called.Add(name); return Task.CompletedTask; };
            try
            {
                // These defaults are static and shared by every ErrorService, which is why the
                // finally block sets them back to null for the tests that follow.
                IErrorService.DefaultSuccessProcessor = Note("default success");
                IErrorService.DefaultLogicErrorProcessor = Note("default logic");
                IErrorService.DefaultSyntaxErrorProcessor = Note("default syntax");
                IErrorService.DefaultUnspecifiedErrorProcessor = Note("default other");
                var errors = new ErrorService();
                await errors.ProcessCallbacks(new BackendResult { Result = ApiResult.notAllowed });
                await errors.ProcessCallbacks(new BackendResult { Result = ApiResult.validationError });
                // When callbacks are passed the defaults are not used: unknownError goes only to
                // the given unspecified-error callback.
                await errors.ProcessCallbacks(new BackendResult { Result = ApiResult.unknownError }, Note("success"), Note("logic"), Note("syntax"), Note("other"));
                // Passing only onLogicError leaves the success default in force, so the success
                // result reaches it.
                await errors.ProcessCallbacks(new BackendResult { Result = ApiResult.success }, onLogicError: Note("logic"));
                Assert.Equal(new[] { "default logic", "default syntax", "other", "default success" }, called);
            }
            finally
            {
                IErrorService.DefaultSuccessProcessor = null;
                IErrorService.DefaultLogicErrorProcessor = null;
                IErrorService.DefaultSyntaxErrorProcessor = null;
                IErrorService.DefaultUnspecifiedErrorProcessor = null;
            }
        }
    }
}
