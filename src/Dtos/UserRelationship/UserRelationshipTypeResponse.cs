/*
 * Adds a relationship type Name string to ResponseBase's EntryId.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.UserRelationship
{
    public class UserRelationshipTypeResponse : ResponseBase
    {
        public string Name { get; set; }
    }
}
