using Velranex.Core.Interfaces.Services;
using Velranex.Core.Shared.Attachment;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
	/// <summary>
	/// Dient zum Zugriff auf Api-Endpunkte der API 
	/// für die Attachment-/Document-Verwaltung.
	/// </summary>
	public class AttachmentService : IAttachmentService
	{
		#region Constants

		/// <summary>
		/// [API-Endpunkt] Parent-Pfad des Dokumentverwaltung-Endpunkts.
		/// </summary>
		private const string DOCUMENT_PATH = "document";

		/// <summary>
		/// [API-Endpunkt] Endpunkt zum holen von Dateianlagen.
		/// </summary>
		private const string ATTACHMENT_PATH = "attachment";

		#endregion

		#region Fields

		/// <summary>
		/// Dient zur Durchführung von HTTP-Anfragen auf einen Authentifikationspflichtigen Endpunkt.
		/// </summary>
		private readonly IAuthenticatedApiClientServiceV2 apiClientService;

		/// <summary>
		/// Dient zur Prozessierung von Callback-Ausführungen nach API Anfragen.
		/// </summary>
		private readonly IErrorService errorService;

		/// <summary>
		/// Getter für <see cref="attachmentTypeNameEntryIdPair"/>.
		/// </summary>
		public Dictionary<AttachmentType, string> AttachmentTypeNameEntryIdPair => attachmentTypeNameEntryIdPair;

		/// <summary>
		/// Dient zum Mapping des Enum-Werts eines Attachment-Typ auf den Namen der Id-Eigenschaft des entsprechenden Entity-Models.
		/// </summary>
		private readonly Dictionary<AttachmentType, string> attachmentTypeNameEntryIdPair = new Dictionary<AttachmentType, string>()
		{
			{ AttachmentType.FormSchema, "FormSchemaId" },
			{ AttachmentType.FormInstance, "FormInstanceId" },
			{ AttachmentType.ProfilePicture, "ProfilePictureId" },
			{ AttachmentType.StyleSheet, "StyleSheetId" },
		};

		#endregion

		#region Constructors

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="apiClientService">Dient zur Durchführung von HTTP-Anfragen.</param>
		/// <param name="errorService">Dient zur Prozessierung von Callback-Ausführungen nach API Anfragen.</param>
		public AttachmentService(IAuthenticatedApiClientServiceV2 apiClientService, IErrorService errorService)
		{
			this.apiClientService = apiClientService;
			this.errorService = errorService;
		}

		#endregion

		#region Methods

		/// <inheritdoc/>
		public async Task<(Stream FileStream, string FileExtension)> DownloadFile(int attachmentId,
			BackendResultDelegate onSuccess = null,
			BackendResultDelegate onLogicError = null,
			BackendResultDelegate onSyntaxError = null,
			BackendResultDelegate onUnspecifiedError = null)
		{
			// The request path is built as document/attachment/{attachmentId}; both type arguments
			// are Stream, so the body is passed through unmapped.
			var response = await this.apiClientService.SendAuthenticatedRequest<Stream, Stream>(HttpMethod.Get,
				new List<string>() { DOCUMENT_PATH, ATTACHMENT_PATH, attachmentId.ToString() });

			// Callbacks run before the result is checked, so they fire on failure as well as on
			// success.
			await this.errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

			// A successful response without a body is treated the same as a failure and yields
			// (null, null).
			if(response.IsSuccessful && response.Data != null)
			{
				// The extension is derived from the response content type, empty for a type the
				// table does not know; the caller owns the returned stream and must dispose it.
				return (response.Data, MimeTypes.MimeTypeMap.GetExtension(response.ContentType, false));
			}

			// Callers can tell a failed download only by the null stream, since no error flag is
			// returned.
			return (null, null);
		}

		/// <inheritdoc/>
		public async Task<(int? AttachmentId, bool Successfull)> UploadFile(Stream streamFile, string contentType,
			AttachmentType attachmentType, int entityId,
			BackendResultDelegate onSuccess = null,
			BackendResultDelegate onLogicError = null,
			BackendResultDelegate onSyntaxError = null,
			BackendResultDelegate onUnspecifiedError = null)
		{
			// The whole upload is buffered in memory because the binary request takes a byte
			// array; a large file costs its full size in memory twice, once in the stream and once
			// in the array.
			MemoryStream memoryStream = new MemoryStream();
			await streamFile.CopyToAsync(memoryStream);
			byte[] buffer = memoryStream.ToArray();

			// The path carries the enum name of the attachment type, for example
			// document/attachment/FormInstance/42 for a form instance with entity id 42.
			var response = await this.apiClientService.SendAuthenticatedBinaryRequest<int, int>(HttpMethod.Post,
				new List<string>() { DOCUMENT_PATH, ATTACHMENT_PATH, attachmentType.ToString(), entityId.ToString() }, buffer,
				contentType);

			await this.errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

			// On failure the id is 0 rather than null, so a failed upload must be detected through
			// the Successfull flag, not by checking the id for null.
			return (response.IsSuccessful ? response.Data : 0, response.IsSuccessful);
		}

		/// <inheritdoc/>
		public async Task<bool> DeleteFile(int entityId,
			BackendResultDelegate onSuccess = null,
			BackendResultDelegate onLogicError = null,
			BackendResultDelegate onSyntaxError = null,
			BackendResultDelegate onUnspecifiedError = null)
		{
			// The parameter is named entityId but fills the same path position as the attachment
			// id in DownloadFile.
			var response = await this.apiClientService.SendAuthenticatedRequest(HttpMethod.Delete,
				new List<string>() { DOCUMENT_PATH, ATTACHMENT_PATH, entityId.ToString() });

			await errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

			// Only success is reported; error details reach the caller through the callbacks.
			return response.IsSuccessful;
		}

		#endregion
	}
}
