/*
 * Defines a package entity that adds only a Name string to EntityBase.
 */
using Velranex.Core.Models.General.BaseClasses;

namespace Velranex.Core.Models.UserCreationPackage
{
    public class UserCreationPackage : EntityBase
    {
        public string Name { get; set; }
    }
}
