/*
 * Carries a package Name as a RequestBase subtype.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.UserCreationPackage.Request
{
    public class UserCreationPackageRequest : RequestBase
    {
        public string Name { get; set; }
    }
}
