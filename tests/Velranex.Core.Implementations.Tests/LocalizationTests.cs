/*
 * Tests the localization service, which follows the chosen user language for string lookups
 * through language-model expressions, enum and bool words, flag image paths, date masks and
 * formatted dates. Lookups need Initalize first; TestApp calls it unless initializeLocalization is
 * false. Language choice falls back from a preferred culture through the given list and the
 * default to the first available entry. TextTemplateService formatting is checked with and without
 * a culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Velranex.Core.Implementations.Services;
using Velranex.Core.Interfaces.Exceptions;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Language;
using Velranex.Core.Shared.General;
using Velranex.Core.Shared.UI;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class LocalizationTests
    {
        /// <summary>
        /// Neutral cultures; SetUserLanguage takes two-letter names like these but, as tested
        /// below, rejects the specific hu-HU.
        /// </summary>
        private static readonly CultureInfo En = new("en"), Hu = new("hu");
        private static readonly LocalizedString UserWord = new(new Dictionary<string, string> { ["en"] = "User", ["hu"] = "Felhasználó" });
        /// <summary>
        /// A fixed moment for comparing formatted dates and times between languages.
        /// </summary>
        private static readonly DateTime Day = new(2024, 3, 5, 14, 30, 0);

        [Fact]
        public async Task LookupsFollowTheUserLanguage()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var l = app.Localization;
            Assert.Equal("The server cannot be reached.", l.GetString<CoreLanguageModel>(m => m.General.SystemError));
            Assert.Equal("Images/flag_en.png", l.GetLanguageFlagImagePath());
            Assert.Equal("Images/flag_hu.png", l.GetLanguageFlagImagePath(Hu));
            Assert.Equal("MM/dd/yyyy", l.GetDateTimeMask());
            // English date output drops leading zeros, although the mask above uses MM and dd.
            Assert.Equal("3/5/2024", l.GetDateTimeAsString(Day, DateTimeType.Date));

            l.SetUserLanguage("hu");
            Assert.Equal(Hu, l.ChoseLanguage());
            // Non-generic overload: the model type is passed as a Type, and the expression casts
            // to it.
            Assert.Equal("A szerver nem érhető el.", l.GetString(m => ((CoreLanguageModel)m).General.SystemError, typeof(CoreLanguageModel)));
            Assert.Equal("Felhasználó", l.GetString(UserWord));
            Assert.Equal("Semleges", l.GetEnumAsString<CoreLanguageModel, UIScopeType>(UIScopeType.Neutral));
            Assert.Equal("Felhasználó", l.GetEnumAsString<CoreLanguageModel>(typeof(UIScopeType), UIScopeType.User));
            Assert.Equal("Images/flag_hu.png", l.GetLanguageFlagImagePath());
            // Hungarian dates put the year first with dotted parts, matching the mask checked
            // below.
            Assert.Equal("2024. 03. 05.", l.GetDateTimeAsString(Day, DateTimeType.Date));
            Assert.Equal("14:30", l.GetDateTimeAsString(Day, DateTimeType.Time));
            Assert.Equal("yyyy. MM. dd.", l.GetDateTimeMask());
            Assert.Throws<ArgumentException>(() => l.SetUserLanguage("hu-HU"));

            // After a reset the choice goes back to English.
            l.ResetUserLanguage();
            Assert.Equal(En, l.ChoseLanguage());
            // GetLocalizedString returns the text in every language, indexed by language name.
            var both = l.GetLocalizedString<CoreLanguageModel>(m => m.General.SystemError);
            Assert.Equal(("The server cannot be reached.", "A szerver nem érhető el."), (both["en"], both["hu"]));
        }

        [Fact]
        public async Task LocalizedStringArgumentTakesItsOwnPlaceholder()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var l = app.Localization;
            // The LocalizedString argument becomes the current language's word before formatting,
            // so User fills the first placeholder and 7 the second.
            Assert.Equal("User #7 was not found.", l.GetString<CoreLanguageModel>(m => m.General.EntryNotFound, UserWord, 7));
            Assert.Equal("User #7 was not found.", l.GetString(m => ((CoreLanguageModel)m).General.EntryNotFound, typeof(CoreLanguageModel), UserWord, 7));
            // For the Required rule on Username, the localized word and the login text fill the
            // message's placeholders.
            Assert.Equal("User must be given for login.", l.GetValidationMessage<CoreLanguageModel>("Required", "Username", UserWord, "login"));
        }

        [Fact]
        public async Task BoolIsTheLanguagesWord()
        {
            await using var app = await TestApp.StartAsync(login: false);
            var l = app.Localization;
            Assert.Equal(("Yes", "No"), (l.GetBoolAsString(true), l.GetBoolAsString(false)));
            Assert.Equal(("Igen", "Nem"), (l.GetBoolAsString(Hu, true), l.GetBoolAsString(Hu, false)));
        }

        [Fact]
        public async Task LanguageChoiceFallsBackFromPreferredToBrowserToDefaultToFirst()
        {
            await using var app = await TestApp.StartAsync(login: false, initializeLocalization: false);
            var l = app.Localization;
            // Hungarian is made the default, so each fallback below gives a different answer.
            await l.Initalize(Hu);
            CultureInfo de = new("de"), fr = new("fr"), it = new("it");
            Assert.Equal(En, l.ChoseLanguage(En, new[] { En, Hu }));
            Assert.Equal(Hu, l.ChoseLanguage(de, new[] { En, Hu }));
            // German is not offered and neither is Hungarian, yet English is picked over fr, the
            // first entry; only with neither English nor Hungarian in the list does the first
            // entry win.
            Assert.Equal(En, l.ChoseLanguage(de, new[] { fr, En }));
            Assert.Equal(fr, l.ChoseLanguage(de, new[] { fr, it }));
            // The string overload returns a language name instead of a CultureInfo.
            Assert.Equal("hu", l.ChoseLanguage(de, new[] { "en", "hu" }));
        }

        [Fact]
        public async Task LookupsThrowBeforeInitialization()
        {
            await using var app = await TestApp.StartAsync(login: false, initializeLocalization: false);
            var l = app.Localization;
            // Before Initalize every lookup throws.
            Assert.Throws<ServiceNotYetInitializedException>(() => l.GetString<CoreLanguageModel>(m => m.General.SystemError));

            // Initializing with German still makes English the chosen language here, and lookups
            // then work.
            await l.Initalize(new CultureInfo("de"));
            Assert.Equal(En, l.ChoseLanguage());
            Assert.Equal("Yes", l.GetBoolAsString(true));
        }

        [Fact]
        public void TemplatesInterpolateWithAndWithoutCulture()
        {
            var templates = new TextTemplateService();
            Assert.Equal("3 items for admin", templates.InterpolateText("{0} items for {1}", 3, "admin"));
            // The culture decides the decimal separator: comma for Hungarian, point for English.
            Assert.Equal("1,5 / 1.5", templates.InterpolateText(Hu, "{0}", 1.5) + " / " + templates.InterpolateText(En, "{0}", 1.5));
        }
    }
}
