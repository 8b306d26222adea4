/*
 * Sends requests to the REST API with the stored login token attached as a Bearer Authorization
 * header, forwarding each call to the underlying API client. Each public method wraps its client
 * call in a lambda that receives the final header dictionary. It hands that lambda to one of three
 * private CreateAuthenticatedRequest overloads, chosen by result shape: generic, non-generic with
 * a model type, or plain. Those overloads read the token through the authentication service,
 * return an unauthorized/authenticationFailed result without sending anything when the token is
 * missing or not valid, and otherwise add the header and run the lambda. Only the generic overload
 * also calls Logout on the authentication service.
 */
using Velranex.Core.Dtos.General;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Authentication;
using Velranex.Core.Models.General;
using Velranex.Core.Shared.General;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
	/// <summary>
	/// Dient zur Kommunikation mit Endpunkten einer nach Rest-Design konzepierten API.
	/// </summary>
	public class AuthenticatedApiClientServiceV2 : IAuthenticatedApiClientServiceV2
	{
		#region Constants

		/// <summary>
		/// "Authentication-Type" des <see cref="AuthenticationHeaderValue.Scheme"/>-Attributs bei Verwendung von BearerTokens.
		/// </summary>
		private const string AUTHENTICATION_TYPE_BEARER = "Bearer";

		#endregion

		#region Fields

		/// <summary>
		/// Dient direkt zum ausführen der erstellten HTTP-Anfragen.
		/// </summary>
		private readonly IApiClientServiceV2 apiService;

		/// <summary>
		/// Dient zur Bearbeitung von Daten des Session-Storage.
		/// </summary>
		private readonly IAuthenticationService authenticationService;

		#endregion

		#region Constructors

		/// <summary>
		/// Konstruktor.
		/// </summary>
		public AuthenticatedApiClientServiceV2(IApiClientServiceV2 apiService, IAuthenticationService authenticationService)
		{
			this.apiService = apiService;
			this.authenticationService = authenticationService;
		}

		#endregion

		#region Methods

		/// <inheritdoc/>
		public async Task<BackendResult<TModel>> SendAuthenticatedRequest<TResponse, TModel>(HttpMethod method, List<string> pathParts,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null,
			Func<BackendResultResponse<TResponse>, BackendResult<TModel>> mappingFunc = null)
		{
			// The lambda defers the client call until CreateAuthenticatedRequest has built the
			// header dictionary; x is that dictionary, already holding an Authorization entry.
			return await this.CreateAuthenticatedRequest(x =>
			{
				return this.apiService.SendRequest(method, pathParts, x, urlQueryParams, mappingFunc);
			}, headers);
		}

		/// <inheritdoc/>
		public async Task<BackendResult> SendAuthenticatedRequest(Type modelType, Type responseType,
			HttpMethod method, List<string> pathParts,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null,
			Func<BackendResultResponse, BackendResult> mappingFunc = null)
		{
			// Passing modelType selects the overload that builds its default unauthorized result
			// through MakeGenericBackendResult with that type.
			return await this.CreateAuthenticatedRequest(x =>
			{
				return this.apiService.SendRequest(modelType, responseType,
					method, pathParts, x, urlQueryParams, mappingFunc);
			}, modelType, headers);
		}

		/// <inheritdoc/>
		public async Task<BackendResult> SendAuthenticatedRequest(HttpMethod method, List<string> pathParts,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null)
		{
			// With neither a generic argument nor a model type this goes through the plain
			// overload, which returns the client's result as is or the bare unauthorized result.
			return await this.CreateAuthenticatedRequest(x =>
			{
				return this.apiService.SendRequest(method, pathParts, x, urlQueryParams);
			}, headers);
		}

		/// <inheritdoc/>
		public async Task<BackendResult<TModel>> SendAuthenticatedJsonRequest<TResponse, TModel>(
			HttpMethod method, List<string> pathParts, object body,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null,
			Func<BackendResultResponse<TResponse>, BackendResult<TModel>> mappingFunc = null)
		{
			// The body is only captured by the lambda and passed to the client unchanged; the
			// token check runs before it is sent.
			return await this.CreateAuthenticatedRequest(x =>
			{
				return this.apiService.SendJsonRequest(method, pathParts, body, x, urlQueryParams, mappingFunc);
			}, headers);
		}

		/// <inheritdoc/>
		public async Task<BackendResult> SendAuthenticatedJsonRequest(Type modelType, Type responseType,
			HttpMethod method, List<string> pathParts, object body,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null,
			Func<BackendResultResponse, BackendResult> mappingFunc = null)
		{
			return await this.CreateAuthenticatedRequest(x =>
			{
				return this.apiService.SendJsonRequest(modelType, responseType, method, pathParts, body,
					x, urlQueryParams, mappingFunc);
			}, modelType, headers);
		}

		/// <inheritdoc/>
		public async Task<BackendResult> SendAuthenticatedJsonRequest(
			HttpMethod method, List<string> pathParts, object body,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null)
		{
			return await this.CreateAuthenticatedRequest(x =>
			{
				return this.apiService.SendJsonRequest(method, pathParts, body, x, urlQueryParams);
			}, headers);
		}

		/// <inheritdoc/>
		public async Task<BackendResult<TModel>> SendAuthenticatedBinaryRequest<TResponse, TModel>(
			HttpMethod method, List<string> pathParts, byte[] body, string contentType,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null,
			Func<BackendResultResponse<TResponse>, BackendResult<TModel>> mappingFunc = null)
		{
			// The attachment upload in this program uses this overload with int as both response
			// and model type, sending the file bytes with the caller's content type.
			return await this.CreateAuthenticatedRequest(x =>
			{
				return apiService.SendBinaryRequest(method, pathParts, body, contentType, x, urlQueryParams, mappingFunc);
			}, headers);
		}

		/// <inheritdoc/>
		public async Task<BackendResult> SendAuthenticatedBinaryRequest(Type modelType, Type responseType,
			HttpMethod method, List<string> pathParts, byte[] body, string contentType,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null,
			Func<BackendResultResponse, BackendResult> mappingFunc = null)
		{
			return await this.CreateAuthenticatedRequest(x =>
			{
				return apiService.SendBinaryRequest(modelType, responseType, method, pathParts, body,
					contentType, x, urlQueryParams, mappingFunc);
			}, modelType, headers);
		}

		/// <inheritdoc/>
		public async Task<BackendResult> SendAuthenticatedBinaryRequest(
			HttpMethod method, List<string> pathParts,
			byte[] body, string contentType,
			Dictionary<string, string> headers = null, Dictionary<string, string> urlQueryParams = null)
		{
			return await this.CreateAuthenticatedRequest(x =>
			{
				return apiService.SendBinaryRequest(method, pathParts, body, contentType, x, urlQueryParams);
			}, headers);
		}

		/// <summary>
		/// Prüft die Gültigkeit des aktuellen Authentifikations-Tokens.
		/// </summary>
		private async Task<BackendResult<T>> CreateAuthenticatedRequest<T>(
			Func<Dictionary<string, string>, Task<BackendResult<T>>> func,
			Dictionary<string, string> headers = null)
		{
			// Starts from the unauthorized failure with default(T) data, e.g. 0 for int, which is
			// what the caller gets if the token check fails and func never runs.
			BackendResult<T> result = new BackendResult<T>(CreateUnauthorizedRequestResult(), default(T));
			var (valid, authenticationHeaderValue) = await this.CreateAuthenticationHeaderValue();

			if(valid)
			{
				// The Authorization header is added to the caller's headers, in a copy, unless the
				// caller includes it.
				if(headers == null)
				{
					headers = new Dictionary<string, string>()
					{
						{ "Authorization",  authenticationHeaderValue }
					};
				}
				else if(!headers.ContainsKey("Authorization"))
				{
					headers = new Dictionary<string, string>(headers) { { "Authorization", authenticationHeaderValue } };
				}

				// func receives the dictionary built above, or the caller's own one when it
				// already had an Authorization entry.
				result = await func(headers);

				// Reaching this point means the token passed its local IsValid check but the
				// server rejected it. Logout(true) then takes the forced path, clearing the token
				// from session and local storage and raising AfterForcedLogout without a server
				// call.
				if(result.Type == ApiResultType.unauthorized)
				{
					await this.authenticationService.Logout(true);
				}
			}
			else
			{
				// For a missing or no longer valid token, Logout(false) also clears both storages
				// and raises AfterForcedLogout, because Logout checks the token itself before
				// contacting the server.
				await this.authenticationService.Logout(false);
			}
			
			return result;
		}

		private async Task<BackendResult> CreateAuthenticatedRequest(Func<Dictionary<string, string>, Task<BackendResult>> func,
			Type modelType, Dictionary<string, string> headers = null)
		{
			// This default, built from the unauthorized result and modelType, is returned
			// unchanged when the token check fails.
			var result = BackendResult.MakeGenericBackendResult(CreateUnauthorizedRequestResult(), modelType);
			var (valid, authenticationHeaderValue) = await this.CreateAuthenticationHeaderValue();

			// Unlike the generic overload, neither an invalid token nor an unauthorized reply
			// triggers a logout here.
			if(valid)
			{
				if(headers == null)
				{
					headers = new Dictionary<string, string>()
					{
						{ "Authorization",  authenticationHeaderValue }
					};
				}
				else if(!headers.ContainsKey("Authorization"))
				{
					headers = new Dictionary<string, string>(headers) { { "Authorization", authenticationHeaderValue } };
				}

				result = await func(headers);
			}

			return result;
		}

		private async Task<BackendResult> CreateAuthenticatedRequest(Func<Dictionary<string, string>, Task<BackendResult>> func,
			Dictionary<string, string> headers = null)
		{
			// A fresh unauthorized result, returned as is when no valid token exists.
			var result = CreateUnauthorizedRequestResult();
			var (valid, authenticationHeaderValue) = await this.CreateAuthenticationHeaderValue();

			if(valid)
			{
				if(headers == null)
				{
					headers = new Dictionary<string, string>()
					{
						{ "Authorization",  authenticationHeaderValue }
					};
				}
				else if(!headers.ContainsKey("Authorization"))
				{
					headers = new Dictionary<string, string>(headers) { { "Authorization", authenticationHeaderValue } };
				}

				result = await func(headers);
 			}

			return result;
		}

		private async Task<(bool TokenValid, string AuthenticationHeaderValue)> CreateAuthenticationHeaderValue()
		{
			// GetLoginToken reads session storage first and falls back to local storage, where
			// remember-me logins are stored.
			var loginToken = await this.authenticationService.GetLoginToken();

			// A null token or an empty value yields (false, empty string), so no header is built
			// from it.
			if(loginToken != null && !string.IsNullOrEmpty(loginToken.Value))
			{
				// Validity comes from the token's own IsValid check; for a value abc the header
				// becomes "Bearer abc". The string is returned even when IsValid is false, but the
				// callers above use it only when the flag is true.
				return (loginToken.IsValid(), $"{AUTHENTICATION_TYPE_BEARER} {loginToken.Value}");
			}

			return (false, string.Empty);
		}

		/// <summary>
		/// Shared starting result for all three overloads, with type unauthorized and result
		/// authenticationFailed, reported whenever no request was sent.
		/// </summary>
		private static BackendResult CreateUnauthorizedRequestResult()
		{
			return new BackendResult()
			{
				Type = ApiResultType.unauthorized,
				Result = ApiResult.authenticationFailed
			};
		}

		#endregion
	}
}
