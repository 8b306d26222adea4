/*
 * Takes one attachment through upload, download, deletion and a failed second download, and checks
 * how the content type becomes a file extension. It also checks how an attachment type outside the
 * enum is reported. Errors are collected with TestApp.Record, so later assertions can index into
 * the shared list.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Velranex.Core.Models.General;
using Velranex.Core.Shared.Attachment;
using Velranex.Core.Shared.General;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class AttachmentTests
    {
        [Fact]
        public async Task UploadDownloadDelete()
        {
            await using var app = await TestApp.StartAsync();
            var data = new byte[] { 0x25, 0x50, 0x44, 0x46, 9 };
            var (id, ok) = await app.Attachments.UploadFile(new MemoryStream(data), "application/pdf", AttachmentType.FormInstance, 42);
            Assert.True(ok);

            var (stream, extension) = await app.Attachments.DownloadFile(id.Value);
            var copy = new MemoryStream();
            await stream.CopyToAsync(copy);
            Assert.Equal(data, copy.ToArray());
            Assert.Equal(".pdf", extension);
            // A content type with no known extension still uploads, and its download reports an
            // empty extension.
            var (unknown, _) = await app.Attachments.UploadFile(new MemoryStream(data), "application/x-unknown", AttachmentType.FormInstance, 42);
            Assert.Equal("", (await app.Attachments.DownloadFile(unknown.Value)).FileExtension);

            Assert.True(await app.Attachments.DeleteFile(id.Value));
            var errors = new List<BackendResult>();
            // After deletion the download gives a pair of nulls and reports entryNotFound through
            // the logic-error callback.
            Assert.Equal((null, null), await app.Attachments.DownloadFile(id.Value, onLogicError: TestApp.Record(errors)));
            Assert.Equal(ApiResult.entryNotFound, Assert.Single(errors).Result);

            // Casting 99 gives a value outside AttachmentType; the refusal arrives as a plain
            // error through the unspecified-error callback, as the second entry after the earlier
            // not-found.
            await app.Attachments.UploadFile(new MemoryStream(data), "application/pdf", (AttachmentType)99, 42, onUnspecifiedError: TestApp.Record(errors));
            Assert.Equal(ApiResult.error, errors[1].Result);
        }
    }
}
