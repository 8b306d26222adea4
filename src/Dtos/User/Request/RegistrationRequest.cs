/*
 * Carries a registration code and field values keyed by UserCreationField, each value typed only
 * as object.
 */
using System.Collections.Generic;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Dtos.User.Request
{
    public class RegistrationRequest
    {
        public string RegistrationCode { get; set; }
        public Dictionary<UserCreationField, object> RegistrationFields { get; set; }
    }
}
