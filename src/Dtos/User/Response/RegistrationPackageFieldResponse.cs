/*
 * States, for one UserCreationField, whether filling it in is required.
 */
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Response
{
    public class RegistrationPackageFieldResponse
    {
        public UserCreationField Field { get; set; }
        public bool Required { get; set; }
    }
}
