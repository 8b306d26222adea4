/*
 * Links two user ids, LowerId and UpperId, through a relationship TypeId, with an EntryId.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.UserRelationship
{
    public class UserRelationshipResponse : ResponseBase
    {
        public int LowerId { get; set; }
        public int UpperId { get; set; }
        public int TypeId { get; set; }
    }
}
