/*
 * Carries a relationship type's Name as a RequestBase subtype.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.UserRelationship
{
    public class UserRelationshipTypeRequest : RequestBase
    {
        public string Name { get; set; }
    }
}
