using Velranex.Core.Dtos.Authentication;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Authentication;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
	/// <summary>
	/// Dient als Service zur Authentifizierung von Benutzern mittels API.
	/// </summary>
	public class AuthenticationService : IAuthenticationService
	{
		#region Constants

		/// <summary>
		/// Gültigkeitszeit des generierten Authentifizierungstokens.
		/// </summary>
		private const int DEFAULT_TOKEN_VALIDITY = 129600;

		/// <summary>
		/// "Authentication-Type" des <see cref="AuthenticationHeaderValue.Scheme"/>-Attributs bei Verwendung von Username und Password.
		/// </summary>
		private const string AUTHENTICATION_TYPE_BASIC = "Basic";

		/// <summary>
		/// "Authentication-Type" des <see cref="AuthenticationHeaderValue.Scheme"/>-Attributs bei Verwendung von BearerTokens.
		/// </summary>
		private const string AUTHENTICATION_TYPE_BEARER = "Bearer";

		/// <summary>
		/// [API-Endpunkt] Parent-Pfad des Authentifizierungsendpunkt.
		/// </summary>
		private const string AUTHENTICATION_ENDPOINT_PATH = "auth";

		/// <summary>
		/// [API-Endpunkt] Endpunkt-Pfad des Endpunkts zum Anmelden von Benutzern.
		/// </summary>
		private const string LOGIN_ENDPOINT_PATH = "login";

		/// <summary>
		/// [API-Endpunkt] Endpunkt-Pfad des Endpunkts zum Abmelden von Benutzern.
		/// </summary>
		private const string LOGOUT_ENDPOINT_PATH = "logout";

		#endregion

		#region Events

		/// <inheritdoc/>
		public event IAuthenticationService.LoginStateChangedArgs LoginStateChanged;

		#endregion

		#region Fields

		/// <summary>
		/// One key is used for both session and local storage, so a token kept in session storage
		/// takes precedence over one in local storage.
		/// </summary>
		private const string LOGIN_TOKEN_STORAGE_KEY = "logintoken";

		/// <summary>
		/// Dient zum auslagern des Authentifizierungstokens im Session-Storage.
		/// </summary>
		private readonly IStorageService sessionStorageService;

		/// <summary>
		/// Dient zum auslagern des Authentifizierungstokens im Ressourcen-Speicher der Anwendung.
		/// </summary>
		private readonly IStorageService localStorageService;

		/// <summary>
		/// Dient zum Ausführen (gesicherter) HTTP-Anfragen.
		/// </summary>
		private readonly IApiClientServiceV2 apiService;

		/// <summary>
		/// Dient zur Prozessierung von API-Callbacks.
		/// </summary>
		private readonly IErrorService errorService;

		#endregion

		#region Properties

		/// <inheritdoc/>
		public bool UserLoggedOutManually { get; private set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Konstruktor.
		/// </summary>
		/// <param name="storageFactory">Zugriffsobjekt zu den implementierten Storage-Typen.</param>
		/// <param name="apiService">Dient zum Ausführen (gesicherter) HTTP-Anfragen.</param>
		/// <param name="errorService">Dient zur Prozessierung von API-Callbacks.</param>
		public AuthenticationService(IStorageServiceFactory storageFactory, IApiClientServiceV2 apiService,
			IErrorService errorService)
		{
			this.sessionStorageService = storageFactory.GetStorageService(StorageType.Session);
			this.localStorageService = storageFactory.GetStorageService(StorageType.Local);
			this.apiService = apiService;
			this.errorService = errorService;
		}

		#endregion

		#region Methods

		/// <inheritdoc/>
		public async Task<LoginToken> GetLoginToken()
		{
			// Session storage is checked first, so a token stored without rememberMe takes
			// precedence over a persisted one.
			var token = await this.sessionStorageService.GetItem<LoginToken>(LOGIN_TOKEN_STORAGE_KEY);

			if(token == null)
			{
				return await this.localStorageService.GetItem<LoginToken>(LOGIN_TOKEN_STORAGE_KEY);
			}

			return token;
		}

		/// <inheritdoc/>
		public async Task<LoginToken> Login(string username, string password, int? validity = null, bool rememberMe = false, string firebaseToken = null,
			BackendResultDelegate onSuccess = null,
			BackendResultDelegate onLogicError = null,
			BackendResultDelegate onSyntaxError = null,
			BackendResultDelegate onUnspecifiedError = null)
		{
			// Without a caller-supplied validity, the default of 129600 is sent as the validity
			// query parameter.
			Dictionary<string, string> urlQueryParams = new Dictionary<string, string>()
			{
				{ "validity", (validity ?? DEFAULT_TOKEN_VALIDITY).ToString() }
			};

			// The firebaseToken parameter is sent only when it is non-empty, so the server never
			// receives an empty value.
			if (!string.IsNullOrEmpty(firebaseToken))
			{
				urlQueryParams.Add("firebaseToken", firebaseToken);
			}

			var response = await apiService.SendRequest<LoginTokenResponse, LoginToken>(HttpMethod.Get,
				new List<string>() { AUTHENTICATION_ENDPOINT_PATH, LOGIN_ENDPOINT_PATH },
				new Dictionary<string, string>()
				{
					{ "Authorization", $"{AUTHENTICATION_TYPE_BASIC} {Convert.ToBase64String(Encoding.UTF8.GetBytes($"{username}:{password}"))}" }
				}, urlQueryParams);

			await this.errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

			// A successful response without a token counts as a failed login; nothing is stored
			// and no event is raised.
			if(!response.IsSuccessful || response.Data == null)
			{
				return null;
			}

			// The token is stored before the event fires, so handlers can read it through
			// GetLoginToken.
			await this.StoreLoginToken(response.Data, rememberMe);

			await this.CallLoginStateChangedEvent(IAuthenticationService.LoginStateChangeType.AfterLogin);

			return response.Data;
		}

		/// <inheritdoc/>
		public async Task<bool> Logout(bool forcedLogout,
			BackendResultDelegate onSuccess = null,
			BackendResultDelegate onLogicError = null,
			BackendResultDelegate onSyntaxError = null,
			BackendResultDelegate onUnspecifiedError = null)
		{
			var loginToken = await this.GetLoginToken();

			// Without a usable token the server cannot be asked to log out, so the session is only
			// cleared locally. This also covers forced logouts, which report success without a
			// network call.
			if(loginToken == null || !loginToken.IsValid() || forcedLogout)
			{
				await this.RemoveLoginToken();

				// A forced or local logout is recorded as not manual, which lets consumers tell it
				// apart from a user-initiated logout.
				this.UserLoggedOutManually = false;

				await this.CallLoginStateChangedEvent(IAuthenticationService.LoginStateChangeType.AfterForcedLogout);

				return true;
			}

			var response = await this.apiService.SendRequest(HttpMethod.Get,
				new List<string>() { AUTHENTICATION_ENDPOINT_PATH, LOGOUT_ENDPOINT_PATH },
				new Dictionary<string, string>()
				{
					{ "Authorization", $"{AUTHENTICATION_TYPE_BEARER} {loginToken.Value}" }
				});

			await this.errorService.ProcessCallbacks(response, onSuccess, onLogicError, onSyntaxError, onUnspecifiedError);

			// If the server call fails, the token stays stored and the user remains logged in
			// locally.
			if(response.IsSuccessful)
			{
				await this.RemoveLoginToken();

				this.UserLoggedOutManually = true;

				await this.CallLoginStateChangedEvent(IAuthenticationService.LoginStateChangeType.AfterNormalLogoutCall);
			}

			return response.IsSuccessful;
		}

		/// <summary>
		/// Dient zum Speichern des übergebenen <see cref="LoginToken"/> im kurz- oder langzeitigen Speicher.
		/// </summary>
		/// <param name="loginToken">Das zu speichernde <see cref="LoginToken"/>.</param>
		/// <param name="inLocalStorage">Gibt an, ob das übergebene <see cref="LoginToken"/> im langzeitigen Speicher abgelegt werden soll.</param>
		private async Task StoreLoginToken(LoginToken loginToken, bool inLocalStorage = false)
		{
			if(inLocalStorage)
			{
				await this.localStorageService.SetItem(LOGIN_TOKEN_STORAGE_KEY, loginToken);
			}
			else
			{
				await this.sessionStorageService.SetItem(LOGIN_TOKEN_STORAGE_KEY, loginToken);
			}
		}

		/// <summary>
		/// Dient zum Entfernen des gespeicherten <see cref="LoginToken"/> aus dem kurz- und langzeitigen Speicherbereich.
		/// </summary>
		private async Task RemoveLoginToken()
		{
			// The token is removed from both stores, because either of them may hold it depending
			// on rememberMe.
			await this.sessionStorageService.RemoveItem(LOGIN_TOKEN_STORAGE_KEY);
			await this.localStorageService.RemoveItem(LOGIN_TOKEN_STORAGE_KEY);
		}

		public async Task CallLoginStateChangedEvent(IAuthenticationService.LoginStateChangeType changeType)
		{
			// The delegate is awaited directly, so with several subscribers only the task of the
			// last handler is awaited.
			if(LoginStateChanged == null)
			{
				return;
			}

			await LoginStateChanged.Invoke(changeType);
		}

		#endregion
	}
}
