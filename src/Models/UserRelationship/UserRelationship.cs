/*
 * Pairs a lower and an upper user under a relationship type. Each of the three is held twice, as
 * an int id and as an object, and nothing here keeps the two in step.
 */
using Velranex.Core.Models.General.BaseClasses;
using Velranex.Core.Models.User;

namespace Velranex.Core.Models.UserRelationship
{
    public class UserRelationship : EntityBase
    {
        public int LowerId { get; set; }
        public int UpperId { get; set; }
        public int TypeId { get; set; }
        public UserBaseData LowerUser { get; set; }
        public UserBaseData UpperUser { get; set; }
        public UserRelationshipType Type { get; set; }
    }
}
