using Velranex.Core.Implementations.Helpers;
using Velranex.Core.Implementations.Settings;
using Velranex.Core.Interfaces.Exceptions;
using Velranex.Core.Interfaces.Services;
using Velranex.Core.Models.Language;
using Velranex.Core.Models.General;
using Velranex.Core.Shared.General;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;

namespace Velranex.Core.Implementations.Services
{
    /// <summary>
    /// Holds the loaded language models per configured culture and picks which culture to use. Most
    /// lookups throw ServiceNotYetInitializedException until Initalize has finished.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        #region Private fields and Properties

        private const string CONFIG_LOCALIZATION_SECTION_NAME = "Localization";


        private readonly LocalizationSettings settings;
        private readonly ClinSysConfiguration environment;
        private readonly ITextTemplateService templateService;

        /// <summary>
        /// One list per configured language, holding one instance of each registered model type in
        /// registration order. Lookups find a model by its exact runtime type, so a subclass will
        /// not match its base type.
        /// </summary>
        private readonly Dictionary<CultureInfo, List<object>> languageData;

        private bool initialized;

        /// <summary>
        /// Gets the system's default language from the config file.
        /// </summary>
        private CultureInfo DefaultLanguage { get; }

        /// <summary>
        /// Gets the language that is automatically chosen from the user's browser.
        /// This can change in case a user explicitly sets it to another language.
        /// </summary>
        private CultureInfo UserLanguage { get; set; } = CultureInfo.InvariantCulture;

        /// <summary>
        /// Gets the language that is automatically chosen from the user's browser.
        /// This could be a .NET neutral language, due to the confined applicability of CultureInfo.InvariantCulture.
        /// </summary>
        private CultureInfo BrowserLanguage { get; set; } = CultureInfo.InvariantCulture;

        /// <summary>
        /// Gets the list of the available languages.
        /// </summary>
        public List<CultureInfo> AvailableLanguages { get; }

        /// <summary>
        /// Gets a list with all available localized cultures.
        /// </summary>
        public List<CultureInfo> AllLanguages { get; }

        #endregion


        #region Constructor

        /// <summary>
        /// Culture names in the config must be valid, or the CultureInfo constructor throws here.
        /// The thread cultures are set before any language file is loaded, so only the configured
        /// lists guide that choice.
        /// </summary>
        public LocalizationService(IConfiguration config, ClinSysConfiguration environment, ITextTemplateService templateService)
        {
            this.environment = environment;
            this.templateService = templateService;

            this.settings = config.GetSection(CONFIG_LOCALIZATION_SECTION_NAME).Get<LocalizationSettings>();

            DefaultLanguage = new CultureInfo(settings.DefaultLanguage);

            // This holds only neutral cultures (language without region), which matches the rule
            // in SetUserLanguage.
            AllLanguages = CultureInfo.GetCultures(CultureTypes.NeutralCultures).ToList();
            AvailableLanguages = settings.Languages.Select(x => new CultureInfo(x.Key)).ToList();

            // set the default thread's language to the default language
            SetDefaultThreadCultures(DefaultLanguage);

            languageData = new Dictionary<CultureInfo, List<object>>();
        }

        #endregion


        #region General methods

        /// <summary>
        /// Initalizes the localization service (usually executed after the browser language has been determined in the Blazor app component).
        /// </summary>
        /// <param name="browserLanguage">Browser's language.</param>
        public async Task Initalize(CultureInfo browserLanguage)
        {
            // Each language file is fetched from the site base address plus the configured
            // relative file path. The response status is not checked, so an error page body
            // reaches the JSON parser.
            using HttpClient httpClient = new HttpClient();

            foreach (var language in settings.Languages)
            {
                using var response = await httpClient.GetAsync(environment.SiteBaseAddress + language.Value.LanguageFile);
                string content = await response.Content.ReadAsStringAsync();

                var models = new List<object>();

                // The file must be a JSON object whose top-level keys are model type names. Keys
                // with no matching registered model are ignored.
                var json = JsonConvert.DeserializeObject<Dictionary<string, JObject>>(content);

                if (json == null)
                {
                    throw new FormatException($"Localization error: language model {language.Key} could not be parsed. Please check it!");
                }

                // Every registered model type gets an entry even if the file lacks its section.
                // This is why the First lookups in GetString can only throw for unregistered
                // types.
                foreach (var modelType in RegisteredLanguageModels.RegisteredModels)
                {
                    if (json.TryGetValue(modelType.Name, out var model))
                    {
                        object modelData = model.ToObject(modelType);

                        if (modelData == null)
                        {
                            throw new FormatException($"Localization error: language model {modelType.Name}  has wrong structure. Please check it!");
                        }

                        models.Add(modelData);
                    }
                    else
                    {
                        models.Add(Activator.CreateInstance(modelType));
                    }
                }

                // Dictionary.Add throws if two configured keys map to equal cultures. Calling
                // Initalize a second time throws the same way, because languageData is never
                // cleared.
                languageData.Add(new CultureInfo(language.Key), models);
            }

            // A browser language outside the configured list falls back to the default. This keeps
            // BrowserLanguage usable as a key into languageData.
            BrowserLanguage = browserLanguage != null && AvailableLanguages.Contains(browserLanguage) ? browserLanguage : DefaultLanguage;
            UserLanguage = BrowserLanguage;
            SetDefaultThreadCultures(BrowserLanguage);

            initialized = true;
        }

        /// <summary>
        /// Determines the best language for the content to be fetched.
        /// Sequentially checks first the preferred language (given as parameter),
        /// the user's browser langauge, the systems's default language,
        /// and finally the first language in the list.
        /// </summary>
        /// <param name="preferredLanguage">The culture info of the user's prefered language.</param>
        /// <param name="languageList">A list of the language available.</param>
        /// <returns>CultureInfo structure with the chosen language.</returns>
        public CultureInfo ChoseLanguage(CultureInfo preferredLanguage, IEnumerable<CultureInfo> languageList)
        {
            // The fallback order is preferred, then browser, then default, then the first entry.
            // An empty list makes First throw InvalidOperationException.
            if (languageList.Contains(preferredLanguage))
            {
                return preferredLanguage;
            }

            if (languageList.Contains(BrowserLanguage))
            {
                return BrowserLanguage;
            }

            if (languageList.Contains(DefaultLanguage))
            {
                return DefaultLanguage;
            }

            return languageList.First();
        }

        /// <summary>
        /// Determines the best language for the content to be fetched. Convenience wrapper for ChoseLanguage(CultureInfo, List<CultureInfo>).
        /// Sequentially checks first the preferred language (given as parameter),
        /// the user's browser langauge, the systems's default language,
        /// and finally the first language in the list of all available languages.
        /// </summary>
        /// <param name="preferredLanguage">The culture info of the user's prefered language.</param>
        /// <returns>CultureInfo structure with the chosen language.</returns>
        public CultureInfo ChoseLanguage(CultureInfo preferredLanguage)
        {
            return ChoseLanguage(preferredLanguage, AvailableLanguages);
        }

        /// <summary>
        /// Determines the best language for the content to be fetched. Convenience wrapper for ChoseLanguage(CultureInfo, List<CultureInfo>).
        /// Sequentially checks first the preferred language (given as parameter),
        /// the user's browser langauge, the systems's default language,
        /// and finally the first language in the list of all available languages.
        /// </summary>
        /// <returns>CultureInfo structure with the chosen language.</returns>
        public CultureInfo ChoseLanguage()
        {
            return ChoseLanguage(UserLanguage, AvailableLanguages);
        }


        /// <summary>
        /// Determines the best language for the content to be fetched.
        /// Sequentially checks first the preferred language (given as parameter),
        /// the user's browser langauge, the systems's default language,
        /// and finally the first language in the list.
        /// Especially usefull when a localized, disctionary of values is checked against this service.
        /// </summary>
        /// <param name="preferredLanguage">The culture info of the user's prefered language.</param>
        /// <param name="languageList">A list of the language available.</param>
        /// <returns>CultureInfo structure with the chosen language.</returns>
        public string ChoseLanguage(CultureInfo preferredLanguage, IEnumerable<string> languageList)
        {
            // This matches by two-letter ISO code, for example "de" for both de and de-AT. So
            // LocalizedString keys must be two-letter codes.
            if (languageList.Contains(preferredLanguage.TwoLetterISOLanguageName))
            {
                return preferredLanguage.TwoLetterISOLanguageName;
            }

            if (languageList.Contains(BrowserLanguage.TwoLetterISOLanguageName))
            {
                return BrowserLanguage.TwoLetterISOLanguageName;
            }

            if (languageList.Contains(DefaultLanguage.TwoLetterISOLanguageName))
            {
                return DefaultLanguage.TwoLetterISOLanguageName;
            }

            return languageList.First();
        }


        /// <summary>
        /// Sets the language that is automatically chosen from the user's browser.
        /// This can change in case a user explicitly sets it to another language.
        /// </summary>
        /// <param name="language">The language that is to be set - must be a neutral culture.</param>
        /// <exception cref="ArgumentException">Exception thrown if the provided language is not neutral.</exception>
        public void SetUserLanguage(CultureInfo language)
        {
            // The language must be neutral, such as "en" and not "en-US", because
            // AvailableLanguages is compared by CultureInfo equality. A specific culture would
            // never match.
            if (!language.IsNeutralCulture)
            {
                throw new ArgumentException("The provided culture must be neutral! (check the IsNeutralCulture property, use the Parent property if needed)");
            }

            // An unconfigured neutral language silently falls back through ChoseLanguage. So
            // UserLanguage can end up different from the argument.
            UserLanguage = ChoseLanguage(language);
            SetDefaultThreadCultures(UserLanguage);
        }

        public void SetUserLanguage(string languageKey)
        {
            SetUserLanguage(new CultureInfo(languageKey));
        }

        /// <summary>
        /// Resets the user language to the default one.
        /// </summary>
        public void ResetUserLanguage()
        {
            // Unlike SetUserLanguage, this does not update the default thread cultures.
            UserLanguage = BrowserLanguage != CultureInfo.InvariantCulture ? BrowserLanguage : DefaultLanguage;
        }

        /// <summary>
        /// Gets the localized vesion of the selected string in the preferred language.
        /// </summary>
        /// <typeparam name="T">Lanauge model type.</typeparam>
        /// <param name="preferredLanguage">Preferred language.</param>
        /// <param name="selector">A function that indicates the wanted string from the language model.</param>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>Localized string in the preferred language.</returns>
        public string GetString<T>(CultureInfo preferredLanguage, System.Linq.Expressions.Expression<Func<T, string>> selector, params object[] parameters)
            where T : LanguageModelBase
        {
            CheckInit();

            var language = ChoseLanguage(preferredLanguage);

            // ChoseLanguage only returns configured languages, so the indexer succeeds once
            // initialized. First throws if T was not among the registered models.
            var model = languageData[language].First(o => o.GetType().Equals(typeof(T)));

            // The expression is compiled on every call, which has a cost on hot paths.
            string template = selector.Compile().Invoke((T)model);

            if (template == null)
            {
                // A missing translation returns the selector's expression text, for example "x =>
                // x.Title", instead of throwing. This makes the gap visible in the UI.
                return selector.ToString();
            }

            var modifiedParameters = new List<object>();
            foreach (var parameter in parameters)
            {
                // A LocalizedString argument is replaced by its translation.
                if (parameter is LocalizedString localizedString)
                {
                    modifiedParameters.Add(GetString(localizedString));
                    continue;
                }
                modifiedParameters.Add(parameter);
            }

            return templateService.InterpolateText(language, template, modifiedParameters.ToArray());
        }

        /// <summary>
        /// Gets the localized vesion of the selected string in the user language (without preference).
        /// </summary>
        /// <typeparam name="T">Lanauge model type.</typeparam>
        /// <param name="selector">A function that indicates the wanted string from the language model.</param>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>Localized string in the user's language.</returns>
        public string GetString<T>(Expression<Func<T, string>> selector, params object[] parameters)
            where T : LanguageModelBase
        {
            return GetString(UserLanguage, selector, parameters);
        }

        /// <summary>
        /// Gets the localized vesion of the selected string in the user language (without preference); version that relies on reflction instead of explicit generics.
        /// </summary>
        /// <param name="selector">A function that indicates the wanted string from the language model.</param>
        /// <param name="modelType">The model type (actual, not the base type).</param>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>Localized string in the user's language.</returns>
        public string GetString(Func<LanguageModelBase, string> selector, Type modelType, params object[] parameters)
        {
            return GetString(UserLanguage, selector, modelType, parameters);
        }

        /// <summary>
        /// Gets the localized vesion of the selected string in the preferred language; version that relies on reflction instead of explicit generics.
        /// </summary>
        /// <param name="preferredLanguage">The prefered language to retrieve the string.</param>
        /// <param name="selector">A function that indicates the wanted string from the language model.</param>
        /// <param name="modelType">The model type (actual, not the base type).</param>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>Localized string in the user's language.</returns>
        public string GetString(CultureInfo preferredLanguage, Func<LanguageModelBase, string> selector, Type modelType, params object[] parameters)
        {
            CheckInit();

            var language = ChoseLanguage(preferredLanguage);

            var model = languageData[language].First(o => o.GetType().Equals(modelType));

            string template = selector.Invoke((LanguageModelBase)model);

            if (template == null)
            {
                return selector.ToString();
            }

            var modifiedParameters = new List<object>();
            foreach (var parameter in parameters)
            {
                if (parameter is LocalizedString localizedString)
                {
                    modifiedParameters.Add(GetString(localizedString));
                    continue;
                }
                modifiedParameters.Add(parameter);
            }

            return templateService.InterpolateText(language, template, modifiedParameters.ToArray());
        }

        /// <summary>
        /// Gets the localized vesion of a LocalizedString instance ONLY in the preferred language, or the default otherwise (no templating is used).
        /// </summary>
        /// <param name="preferredLanguage">Preferred language.</param>
        /// <param name="localizedString">The localized string to retrieve the final, localized string from.</param>
        /// <returns>/// Localized string in the user preferred language.</returns>
        public string GetString(CultureInfo preferredLanguage, LocalizedString localizedString)
        {
            CheckInit();

            // This goes by the string keys of the LocalizedString, not by AvailableLanguages.
            // First throws if the LocalizedString is empty.
            string language = ChoseLanguage(preferredLanguage, localizedString.Keys);

            return localizedString[language];
        }

        /// <summary>
        /// Localizes an instance of LocalizedString based on the user language (no templating is used).
        /// </summary>
        /// <param name="localizedString">Localized string to retrieve actual string from.</param>
        /// <returns>Localized string in the user language.</returns>
        public string GetString(LocalizedString localizedString)
        {
            return GetString(UserLanguage, localizedString);
        }

        /// <summary>
        /// Gets a localized string or the default (empty string or a defined default) based on the user language (no templating is used).
        /// </summary>
        /// <param name="preferredLanguage">Preferred language.</param>
        /// <param name="localizedString">>Localized string to retrieve actual string from.</param>
        /// <param name="defaultValue">Default value to be used in case the provided string is null or empty.</param>
        /// <returns></returns>
        public string GetStringOrDefault(CultureInfo preferredLanguage, LocalizedString localizedString, string defaultValue = "")
        {
            if (localizedString == null || !localizedString.Any())
            {
                return defaultValue;
            }
            return GetString(preferredLanguage, localizedString);
        }

        /// <summary>
        /// Gets a localized string or the default (empty string or a defined default) based on the user language (no templating is used).
        /// </summary>
        /// <param name="localizedString"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetStringOrDefault(LocalizedString localizedString, string defaultValue = "")
        {
            // Unlike the overload with a language, this also treats all-blank values as missing
            // and returns the default.
            if (localizedString == null || !localizedString.Any() || localizedString.All(s => string.IsNullOrEmpty(s.Value) || string.IsNullOrWhiteSpace(s.Value)))
            {
                return defaultValue;
            }

            return GetString(localizedString);
        }

        /// <summary>
        /// Gets a localized version of a string (for each possible language) in a LocalizedString object; templating can be used, but parameters typically should not be LocalizedString instances
        /// and the template paramaters/format checking is done for each language (avoid using varying number of parameters for the diffrent base translations).
        /// </summary>
        /// <param name="selector">A function that indicates the wanted string from the language model.</param>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>A localized version of a given string.</returns>
        public LocalizedString GetLocalizedString<T>(System.Linq.Expressions.Expression<Func<T, string>> selector, params object[] parameters)
            where T : LanguageModelBase
        {
            // Every configured language is rendered, so the template must accept the same
            // parameters in each language file.
            return new LocalizedString(AvailableLanguages.ToDictionary(x => x.TwoLetterISOLanguageName, x => GetString(x, selector, parameters)));
        }

        /// <summary>
        /// Inerpolates a string in a given language. Convenience wrapper around the ITextTemplateService.
        /// </summary>
        /// <param name="preferredLanguage">Preferred language.</param>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>Inerpolated string in a given language.</returns>
        public string InterpolateText(CultureInfo preferredLanguage, string template, params object[] parameters)
        {
            return templateService.InterpolateText(preferredLanguage, template, parameters);
        }

        /// <summary>
        /// Inerpolates a string in the user language. Convenience wrapper around the ITextTemplateService.
        /// </summary>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>Inerpolated string in the user language.</returns>
        public string InterpolateText(string template, params object[] parameters)
        {
            return InterpolateText(UserLanguage, template, parameters);
        }

        /// <summary>
        /// Gets the flag image URL of a given language.
        /// </summary>
        /// <param name="cultureInfo">The culture info of the language</param>
        /// <returns>URL of the flag image.</returns>
        public string GetLanguageFlagImagePath(CultureInfo cultureInfo)
        {
            // The config keys are culture names, as the constructor reads them. Single throws when
            // nothing matches or when more than one entry matches.
            return settings.Languages.Single(x => x.Key == cultureInfo.Name).Value.Image;
        }

        /// <summary>
        /// Gets the flag image URL of the current language.
        /// </summary>
        /// <returns>URL of the flag image.</returns>
        public string GetLanguageFlagImagePath()
        {
            return settings.Languages.Single(x => x.Key == ChoseLanguage().Name).Value.Image;
        }

        /// <summary>
        /// Gets the string value of a given enum type in a given language.
        /// </summary>
        /// <typeparam name="M">Language model that contains the enum.</typeparam>
        /// <typeparam name="T">Type of the enum.</typeparam>
        /// <param name="preferredLanguage">The prefered language.</param>
        /// <param name="value">Enum to translate.</param>
        /// <returns>Enum as a string.</returns>
        public string GetEnumAsString<M, T>(CultureInfo preferredLanguage, T value)
            where M : LanguageModelBase
            where T : Enum
        {
            CheckInit();

            var language = ChoseLanguage(preferredLanguage);

            // First throws when no model is found, so the null branch below is never taken. A
            // missing enum type or value key throws KeyNotFoundException.
            var model = (LanguageModelBase)languageData[language].First(o => o.GetType().Equals(typeof(M)));

            if (model != null)
            {
                return model.Enums[typeof(T).Name][value.ToString()];
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the string value of a given enum type in user's language.
        /// </summary>
        /// <typeparam name="M">Language model that contains the enum.</typeparam>
        /// <typeparam name="T">Type of the enum.</typeparam>
        /// <param name="value">Enum to translate.</param>
        /// <returns>Enum as a string.</returns>
        public string GetEnumAsString<M, T>(T value)
           where M : LanguageModelBase
           where T : Enum
        {
            return GetEnumAsString<M, T>(UserLanguage, value);
        }

        /// <summary>
        /// Gets the string value of a given enum type in user's language; version that relies on reflction instead of explicit generics.
        /// </summary>
        /// <typeparam name="M">Language model that contains the enum.</typeparam>
        /// <param name="preferredLanguage">The prefered language.</param>
        /// <param name="enumType">Enum type to translate.</param>
        /// <param name="enumValue">Enum value to translate.</param>
        /// <returns>Enum as a string.</returns>
        public string GetEnumAsString<M>(CultureInfo preferredLanguage, Type enumType, object enumValue)
        where M : LanguageModelBase
        {
            // Enum.GetName returns null for values with no named member, for example a cast
            // integer. That case is turned into ArgumentException before any lookup.
            string enumName = Enum.GetName(enumType, enumValue) ?? throw new ArgumentException("EnumValue must be a valid enumeration value!", nameof(enumValue));

            CheckInit();

            var language = ChoseLanguage(preferredLanguage);

            var model = (LanguageModelBase)languageData[language].First(o => o.GetType().Equals(typeof(M)));

            if (model != null)
            {
                return model.Enums[enumType.Name][enumName];
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the string value of a given enum type in user's language; version that relies on reflction instead of explicit generics.
        /// </summary>
        /// <typeparam name="M">Language model that contains the enum.</typeparam>
        /// <param name="enumType">Enum type to translate.</param>
        /// <param name="enumValue">Enum value to translate.</param>
        /// <returns>Enum as a string.</returns>
        public string GetEnumAsString<M>(Type enumType, object enumValue)
            where M : LanguageModelBase
        {
            return GetEnumAsString<M>(UserLanguage, enumType, enumValue);
        }

        /// <summary>
        /// Gets a validation message for a given model proeprty.
        /// </summary>
        /// <typeparam name="TModel">The type of the model containing the messages.</typeparam>
        /// <param name="preferredLanguage">The prefered language.</param>
        /// <param name="validatorName">Validation message type (usually the name of the validator).</param>
        /// <param name="propertyName">The name of the property in question.</param>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>Validation message.</returns>
        public string GetValidationMessage<TModel>(CultureInfo preferredLanguage, string validatorName, string propertyName, params object[] parameters)
        {
            // Unlike the other lookups, this does not call CheckInit. Before Initalize,
            // languageData is empty and the indexer throws KeyNotFoundException.
            var language = ChoseLanguage(preferredLanguage);

            var model = (LanguageModelBase)languageData[language].First(o => o.GetType().Equals(typeof(TModel)));

            string template = model?.ValidationMessages?.GetValueOrDefault(validatorName)?.GetValueOrDefault(propertyName);

            // A missing message returns null to the caller, not the selector text.
            if (template == null)
            {
                return template;
            }

            var modifiedParameters = new List<object>();
            foreach (var parameter in parameters)
            {
                if (parameter is LocalizedString localizedString)
                {
                    modifiedParameters.Add(GetString(localizedString));
                    continue;
                }
                modifiedParameters.Add(parameter);
            }

            return templateService.InterpolateText(language, template, modifiedParameters.ToArray());
        }

        /// <summary>
        /// Gets a validation message for a given model proeprty in user's language.
        /// </summary>
        /// <typeparam name="TModel">The type of the model containing the messages.</typeparam>
        /// <param name="validatorName">Validation message type (usually the name of the validator).</param>
        /// <param name="propertyName">The name of the property in question.</param>
        /// <param name="parameters">Parameters used in the textual templating.</param>
        /// <returns>Validation message.</returns>
        public string GetValidationMessage<TModel>(string validatorName, string propertyName, params object[] parameters)
        {
            return GetValidationMessage<TModel>(UserLanguage, validatorName, propertyName, parameters);
        }


        /// <summary>
        /// Gets the string representation of a given boolean value.
        /// </summary>
        /// <param name="preferredLanguage">The prefered language.</param>
        /// <param name="value">Bool value to translate.</param>
        /// <returns>Bool value as a string.</returns>
        public string GetBoolAsString(CultureInfo preferredLanguage, bool value)
        {
            return GetString<CoreLanguageModel>(preferredLanguage, m => value ? m.General.True : m.General.False);
        }

        /// <summary>
        /// Gets the string representation of a given boolean value.
        /// </summary>
        /// <param name="value">Bool value to translate.</param>
        /// <returns>Bool value as a string.</returns>
        public string GetBoolAsString(bool value)
        {
            return GetBoolAsString(UserLanguage, value);
        }

        /// <summary>
        /// Gets a given DateTime/DateTimeOffset value represented as a string.
        /// </summary>
        /// <param name="preferredLanguage">The prefered language.</param>
        /// <param name="value">DateTime value to translate.</param>
        /// <param name="type">Type of the DateTime string value we need (just date, just time, DateTime)</param>
        /// <returns>DateTime string value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Invalid DateTimeType value (type parameter).</exception>
        public string GetDateTimeAsString(CultureInfo preferredLanguage, DateTime value, DateTimeType type)
        {
            CheckInit();

            var language = ChoseLanguage(preferredLanguage);

            switch (type)
            {
                case DateTimeType.Date:
                    return value.ToString("d", language);
                case DateTimeType.Time:
                    return value.ToString("t", language);
                case DateTimeType.DateTime:
                    // With no format string this uses the culture's general pattern, that is short
                    // date plus long time.
                    return value.ToString(language);
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), "The 'type' parameter has invalid value!");
            }
        }

        /// <summary>
        /// Gets a given DateTime value represented as a string in user's language.
        /// </summary>
        /// <param name="value">DateTime value to translate.</param>
        /// <param name="type">Type of the DateTime string value we need (just date, just time, DateTime)</param>
        /// <returns>DateTime string value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Invalid DateTimeType value (type parameter).</exception>
        public string GetDateTimeAsString(DateTime value, DateTimeType type)
        {
            return GetDateTimeAsString(UserLanguage, value, type);
        }

        /// <summary>
        /// Gets a given DateTimeOffset value represented as a string.
        /// </summary>
        /// <param name="preferredLanguage">The prefered language.</param>
        /// <param name="value">DateTimeOffset value to translate.</param>
        /// <param name="type">Type of the DateTime string value we need (just date, just time, DateTime)</param>
        /// <returns>DateTime string value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Invalid DateTimeType value (type parameter).</exception>
        public string GetDateTimeAsString(CultureInfo preferredLanguage, DateTimeOffset value, DateTimeType type)
        {
            // The offset is first converted to the local time zone, so the printed clock time
            // depends on where the code runs.
            return GetDateTimeAsString(preferredLanguage, value.LocalDateTime, type);
        }

        /// <summary>
        /// Gets a given DateTimeOffset value represented as a string in user's language.
        /// </summary>
        /// <param name="value">DateTimeOffset value to translate.</param>
        /// <param name="type">Type of the DateTime string value we need (just date, just time, DateTime)</param>
        /// <returns>DateTime string value.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Invalid DateTimeType value (type parameter).</exception>
        public string GetDateTimeAsString(DateTimeOffset value, DateTimeType type)
        {
            return GetDateTimeAsString(UserLanguage, value, type);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Checks whether the localization service was initalized and throws a ServiceNotYetInitializedException otherwise.
        /// </summary>
        private void CheckInit()
        {
            if (!initialized)
            {
                throw new ServiceNotYetInitializedException();
            }
        }

        /// <summary>
        /// Sets the system (all-thread) default culture.
        /// Required for certain basic Blazor functionalities (such as input validation) and the System.DateTime object which uses the current system one in
        /// order to determine the (localized) representation of itself.
        /// </summary>
        /// <param name="preferredLanguage">The preferred language to set the system to.</param>
        private void SetDefaultThreadCultures(CultureInfo preferredLanguage)
        {
            // This is called from the constructor before initialization, so it must not depend on
            // languageData or CheckInit.
            CultureInfo language = ChoseLanguage(preferredLanguage);

            // These are process-wide defaults, so every thread started afterwards shares the last
            // language set here.
            CultureInfo.DefaultThreadCurrentCulture = language;
            CultureInfo.DefaultThreadCurrentUICulture = language;
        }

        /// <summary>
        /// Gets the date time mask for the current culture, necessary for masked inputs.
        /// </summary>
        /// <returns>DateTime mask for the current culture.</returns>
        public string GetDateTimeMask()
        {
            // For example "M/d/yyyy" becomes "MM/dd/yyyy". Patterns that already use "MM", or
            // "MMM" (count 3), are left unchanged.
            string mask = ChoseLanguage().DateTimeFormat.ShortDatePattern;

            // the mask requires doubled-up month or day for it to work (single input may not record input properly)
            int monthCount = mask.Count(x => x == 'M');
            int dayCount = mask.Count(x => x == 'd');

            if (monthCount == 1)
            {
                mask = mask.Replace("M", "MM");
            }
            if (dayCount == 1)
            {
                mask = mask.Replace("d", "dd");
            }

            return mask;
        }

        #endregion
    }
}
