/*
 * Declares the localization contract: the languages on offer, picking and setting the user's
 * language, and turning model selectors, LocalizedString dictionaries, enums, validation keys,
 * booleans and dates into text. Most lookups come in pairs, one taking an explicit CultureInfo and
 * one using no culture argument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;

namespace Velranex.Core.Interfaces.Services
{
    public interface ILocalizationService
    {
        List<CultureInfo> AvailableLanguages { get; }
        List<CultureInfo> AllLanguages { get; }
        /// <summary>
        /// Asynchronous set-up step that receives the browser's CultureInfo.
        /// </summary>
        Task Initalize(CultureInfo browserLanguage);
        /// <summary>
        /// ChoseLanguage overloads range from an explicit candidate list down to no arguments; the
        /// string overload picks among language keys and returns a key rather than a CultureInfo.
        /// </summary>
        CultureInfo ChoseLanguage(CultureInfo preferredLanguage, IEnumerable<CultureInfo> languageList);
        CultureInfo ChoseLanguage(CultureInfo preferredLanguage);
        CultureInfo ChoseLanguage();
        string ChoseLanguage(CultureInfo preferredLanguage, IEnumerable<string> languageList);
        void SetUserLanguage(CultureInfo language);
        void SetUserLanguage(string languageKey);
        void ResetUserLanguage();
        /// <summary>
        /// T must derive from LanguageModelBase, such as CoreLanguageModel, and the selector is an
        /// expression tree over it, for example m =&gt; m.General.True.
        /// </summary>
        string GetString<T>(CultureInfo preferredLanguage, System.Linq.Expressions.Expression<Func<T, string>> selector, params object[] parameters) where T : LanguageModelBase;
        string GetString<T>(Expression<Func<T, string>> selector, params object[] parameters) where T : LanguageModelBase;
        /// <summary>
        /// Non-generic form for a model type known only at run time: the Type is passed in and the
        /// selector sees the model as LanguageModelBase.
        /// </summary>
        string GetString(Func<LanguageModelBase, string> selector, Type modelType, params object[] parameters);
        string GetString(CultureInfo preferredLanguage, Func<LanguageModelBase, string> selector, Type modelType, params object[] parameters);
        string GetString(CultureInfo preferredLanguage, LocalizedString localizedString);
        string GetString(LocalizedString localizedString);
        /// <summary>
        /// Unlike GetString, these take a fallback string, which has a default and need not be
        /// passed.
        /// </summary>
        string GetStringOrDefault(CultureInfo preferredLanguage, LocalizedString localizedString, string defaultValue = "");
        string GetStringOrDefault(LocalizedString localizedString, string defaultValue = "");
        LocalizedString GetLocalizedString<T>(System.Linq.Expressions.Expression<Func<T, string>> selector, params object[] parameters) where T : LanguageModelBase;
        string InterpolateText(CultureInfo preferredLanguage, string template, params object[] parameters);
        string InterpolateText(string template, params object[] parameters);
        string GetLanguageFlagImagePath(CultureInfo cultureInfo);
        string GetLanguageFlagImagePath();
        /// <summary>
        /// One enum overload is generic in the enum type T; the other takes the enum Type and the
        /// value as object for callers without a compile-time enum type.
        /// </summary>
        string GetEnumAsString<M, T>(CultureInfo preferredLanguage, T value) where M : LanguageModelBase where T : Enum;
        string GetEnumAsString<M, T>(T value) where M : LanguageModelBase where T : Enum;
        string GetEnumAsString<M>(CultureInfo preferredLanguage, Type enumType, object enumValue) where M : LanguageModelBase;
        string GetEnumAsString<M>(Type enumType, object enumValue) where M : LanguageModelBase;
        /// <summary>
        /// TModel has no constraint here, unlike the other generic lookups; the message is chosen
        /// by validator name and property name.
        /// </summary>
        string GetValidationMessage<TModel>(CultureInfo preferredLanguage, string validatorName, string propertyName, params object[] parameters);
        string GetValidationMessage<TModel>(string validatorName, string propertyName, params object[] parameters);
        string GetBoolAsString(CultureInfo preferredLanguage, bool value);
        string GetBoolAsString(bool value);
        string GetDateTimeAsString(CultureInfo preferredLanguage, DateTime value, DateTimeType type);
        string GetDateTimeAsString(DateTime value, DateTimeType type);
        string GetDateTimeAsString(CultureInfo preferredLanguage, DateTimeOffset value, DateTimeType type);
        string GetDateTimeAsString(DateTimeOffset value, DateTimeType type);
        string GetDateTimeMask();
    }
}
