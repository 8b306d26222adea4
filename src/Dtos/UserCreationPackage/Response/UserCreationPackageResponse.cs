/*
 * Adds a package Name string to ResponseBase's EntryId.
 */
using Velranex.Core.Dtos.General;

namespace Velranex.Core.Dtos.UserCreationPackage.Response
{
    public class UserCreationPackageResponse : ResponseBase
    {
        public string Name { get; set; }
    }
}
