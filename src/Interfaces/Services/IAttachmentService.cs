/*
 * Declares download, upload and delete of stored files. Each call reports its outcome to optional
 * callbacks by kind: success, logic error, syntax error or unspecified error. A download returns
 * the stream with its file extension. An upload ties a stream to an AttachmentType and an entity
 * id and returns the new id, which may be null, with a success flag.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Velranex.Core.Shared.Attachment;

namespace Velranex.Core.Interfaces.Services
{
    public interface IAttachmentService
    {
        Dictionary<AttachmentType, string> AttachmentTypeNameEntryIdPair { get; }
        Task<(Stream FileStream, string FileExtension)> DownloadFile(int attachmentId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<(int? AttachmentId, bool Successfull)> UploadFile(Stream streamFile, string contentType, AttachmentType attachmentType, int entityId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
        Task<bool> DeleteFile(int entityId, BackendResultDelegate onSuccess = null, BackendResultDelegate onLogicError = null, BackendResultDelegate onSyntaxError = null, BackendResultDelegate onUnspecifiedError = null);
    }
}
