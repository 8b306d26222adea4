/*
 * Minimal user data: the EntryId from EntityBase plus a Username.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.User
{
    public class UserBaseData : EntityBase
    {
        public string Username { get; set; }
    }
}
