/*
 * Self-registration body: a registration code plus field values keyed by UserCreationField, split
 * into required and optional dictionaries that both start empty, so values can be added directly.
 */
using System.Collections.Generic;
using Velranex.Core.Shared.User;

namespace Velranex.Core.Models.User.Registration
{
    public class SelfRegistration
    {
        public string RegistrationCode { get; set; }
        public IDictionary<UserCreationField, object> RequiredRegistrationFields { get; set; } = new Dictionary<UserCreationField, object>();
        public IDictionary<UserCreationField, object> OptionalRegistrationFields { get; set; } = new Dictionary<UserCreationField, object>();
    }
}
