/*
 * Checks the base data lookups by Type, by generic argument and by name, both in their public
 * form, which works without login, and in their signed-in form. onSuccess is passed only on the
 * Type-based calls, so the result count shows it runs once for each call that received it. Unknown
 * names give empty lists and run no callback at all.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velranex.Core.Models.Bases;
using Velranex.Core.Models.General;
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.Technical.Query;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class BaseServiceTests
    {
        /// <summary>
        /// Lookups return EntityBase items; the cast to Base reaches Name and throws if an item is
        /// not a Base.
        /// </summary>
        private static string[] Names(IEnumerable<EntityBase> items) => items.Cast<Base>().Select(x => x.Name).ToArray();

        [Fact]
        public async Task ListsByTypeGenericAndName_PublicOnesWithoutLogin()
        {
            await using var app = await TestApp.StartAsync(login: false);
            string[] counties = { "Baranya", "Pest", "Somogy" };
            var results = new List<BackendResult>();

            Assert.Equal(counties, Names(await app.Bases.GetPublicBase(typeof(County), onSuccess: TestApp.Record(results))));
            Assert.Equal(counties, Names(await app.Bases.GetPublicBase<County>()));
            Assert.Equal(new[] { "Male", "Female" }, Names(await app.Bases.GetPublicBase("sex")));
            Assert.Single(results);

            Assert.NotNull(await app.Authentication.Login("admin", "admin123"));
            Assert.Equal(counties, Names(await app.Bases.GetBase(typeof(County), onSuccess: TestApp.Record(results))));
            Assert.Equal(counties, Names(await app.Bases.GetBase<County>()));
            // The EntryId filter leaves one disease, and IsType checks that the lookup by name
            // produced the concrete Disease type.
            Assert.Equal("Hypertension", Assert.IsType<Disease>(Assert.Single(await app.Bases.GetBase("disease", QueryObject.CreateNew().AddFilter("EntryId", 2)))).Name);
            Assert.Equal(2, results.Count);
        }

        [Fact]
        public async Task UnknownNamesGiveEmptyListsWithoutCallbacks()
        {
            await using var app = await TestApp.StartAsync();
            var results = new List<BackendResult>();
            var record = TestApp.Record(results);

            Assert.Empty(await app.Bases.GetBase("nope", onSuccess: record, onLogicError: record, onSyntaxError: record, onUnspecifiedError: record));
            Assert.Empty(await app.Bases.GetPublicBase("nope", onSuccess: record, onLogicError: record, onSyntaxError: record, onUnspecifiedError: record));
            // Nothing was recorded, not even a success, for either unknown name.
            Assert.Empty(results);
        }
    }
}
