/*
 * Profile entity with an optional profile picture id, where null means no picture.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.User.Profile
{
    public class UserProfile : EntityBase
    {
        public int? ProfilePictureId { get; set; }
    }
}
