/*
 * Pairs a UserCreationField with whether registration requires it.
 */
using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.User.Registration
{
    public class RegistrationPackageField
    {
        public UserCreationField Field { get; set; }
        public bool Required { get; set; }
    }
}
