/*
 * Adds a ProfilePictureId, which may be null, to ResponseBase's EntryId.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.User.Response
{
    public class UserProfileResponse : ResponseBase
    {
        public int? ProfilePictureId { get; set; }
    }
}
