/*
 * Defines a relationship type entity that adds only a Name string to EntityBase.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.UserRelationship
{
    public class UserRelationshipType : EntityBase
    {
        public string Name { get; set; }
    }
}
