/*
 * Holds a token string, its owner's id and its expiry time.
 */
using System;

namespace Velranex.Core.Dtos.Authentication
{
    public class LoginTokenResponse
    {
        public string Value { get; set; }
        public int OwnerId { get; set; }
        public DateTime Expires { get; set; }
    }
}
