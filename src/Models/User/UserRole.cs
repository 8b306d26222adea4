/*
 * Defines a role entity that adds only a Name string to EntityBase.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.User
{
    public class UserRole : EntityBase
    {
        public string Name { get; set; }
    }
}
