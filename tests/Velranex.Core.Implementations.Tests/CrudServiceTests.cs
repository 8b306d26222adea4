/*
 * Tests the generic CRUD services on roles, relationship types, relationships and creation
 * packages against seeded backend data. Each test starts a signed-in app with fresh data, so ids
 * such as the third role can be predicted. Update gets the old and the new object and sends only
 * changed members, minus those excluded by expression or by name. GetById reports a missing entry
 * as an error only when asked to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Velranex.Core.Models.General;
using Velranex.Core.Models.Technical.Query;
using Velranex.Core.Models.User;
using Velranex.Core.Models.UserCreationPackage;
using Velranex.Core.Models.UserRelationship;
using Velranex.Core.Shared.General;
using Xunit;

namespace Velranex.Core.Implementations.Tests
{
    public class CrudServiceTests
    {
        [Fact]
        public async Task CreateListGetByIdCountUpdateAndDelete()
        {
            await using var app = await TestApp.StartAsync();

            var created = await app.Roles.Create(new UserRole { Name = "Nurse" });
            // Two roles are seeded, so the new one gets id 3 and is listed after them.
            Assert.Equal((3, "Nurse"), (created.EntryId, created.Name));
            Assert.Equal(new[] { "Administrator", "Doctor", "Nurse" }, (await app.Roles.Get()).Select(x => x.Name));
            Assert.Equal(3, await app.Roles.GetCount());
            Assert.True(await app.Roles.Delete(3));
            Assert.Equal(2, await app.Roles.GetCount());

            Assert.Equal("Colleague", (await app.RelationshipTypes.GetById(2)).Name);
            var errors = new List<BackendResult>();
            // With showErrorOnNotFound the missing id 99 goes to onLogicError, with the entity
            // name and the id as parameters.
            Assert.Null(await app.RelationshipTypes.GetById(99, showErrorOnNotFound: true, onLogicError: TestApp.Record(errors)));
            var error = Assert.Single(errors);
            Assert.Equal(ApiResult.entryNotFound, error.Result);
            Assert.Equal("UserRelationshipType", error.Parameters[ApiResultParameter.EntityName]);
            Assert.Equal(99, error.Parameters[ApiResultParameter.EntityId]);

            var packages = app.CreationPackages;
            var old = await packages.GetById(1);
            var renamed = new UserCreationPackage { EntryId = 1, Name = "Renamed" };
            // Both updates leave out Name, once by expression and once by property name, so the
            // stored name stays Default.
            Assert.True(await packages.Update(1, old, renamed, excludedProperties: new Expression<Func<UserCreationPackage, object>>[] { x => x.Name }));
            Assert.True(await packages.Update(1, old, renamed, additionalExcludedProps: new[] { "Name" }));
            Assert.Equal("Default", (await packages.GetById(1)).Name);
            // With no exclusion the changed Name is sent and stored.
            Assert.True(await packages.Update(1, old, renamed));
            Assert.Equal("Renamed", (await packages.GetById(1)).Name);
        }

        [Fact]
        public async Task RelationshipsComeWithBothUsersAndType()
        {
            await using var app = await TestApp.StartAsync();

            var relation = Assert.Single(await app.Relationships.GetWithUserData());

            // GetWithUserData fills in both user objects and the type, not only their ids.
            Assert.Equal(("patient", "doctor", "DoctorPatient"), (relation.LowerUser.Username, relation.UpperUser.Username, relation.Type.Name));
        }

        [Fact]
        public async Task GetByIdWithoutErrorFlagGivesNullThroughSuccess()
        {
            await using var app = await TestApp.StartAsync();
            var results = new List<BackendResult>();
            var record = TestApp.Record(results);

            Assert.Null(await app.Roles.GetById(99, onSuccess: record, onLogicError: record, onSyntaxError: record, onUnspecifiedError: record));
            // Without the flag a missing id counts as success and gives null.
            Assert.True(Assert.Single(results).IsSuccessful);
        }

        [Fact]
        public async Task UpdateSendsOnlyChangedMembersNotExcludedOnes()
        {
            await using var app = await TestApp.StartAsync();
            var old = new UserRelationship { EntryId = 1, LowerId = 3, UpperId = 2, TypeId = 2 };
            var changed = new UserRelationship { EntryId = 1, LowerId = 1, UpperId = 1, TypeId = 2 };

            Assert.True(await app.Relationships.Update(1, old, changed, excludedProperties: new Expression<Func<UserRelationship, object>>[] { x => x.LowerId }));

            var stored = await app.Relationships.GetById(1);
            // TypeId is 2 in both objects, so it is not sent and the stored 1 stays; LowerId
            // changed but was excluded and keeps 3; only UpperId takes the new value 1.
            Assert.Equal((3, 1, 1), (stored.LowerId, stored.UpperId, stored.TypeId));
        }

        [Fact]
        public async Task QueryFiltersReachTheBackend()
        {
            await using var app = await TestApp.StartAsync();
            async Task<IEnumerable<string>> Names(QueryObject query) => (await app.RelationshipTypes.Get(query)).Select(x => x.Name);

            Assert.Equal(new[] { "Colleague" }, await Names(QueryObject.CreateNew().AddFilter("Name", "Colleague")));
            // The In filter lists ids 2 and 9; only 2 exists, so one name comes back.
            Assert.Equal(new[] { "Colleague" }, await Names(QueryObject.CreateNew().AddFilter("EntryId", new List<int> { 2, 9 }, FilterType.In)));
            // Contains matches part of a name, so Patient finds DoctorPatient.
            Assert.Equal(new[] { "DoctorPatient" }, await Names(QueryObject.CreateNew().AddFilter("Name", "Patient", FilterType.Contains)));
        }
    }
}
