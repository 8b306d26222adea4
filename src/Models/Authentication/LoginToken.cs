/*
 * A login token for one owner, valid only while Expires lies after the current UTC time, so
 * Expires must hold UTC.
 */
using System;

namespace Velranex.Core.Models.Authentication
{
    public class LoginToken
    {
        public string Value { get; set; }
        public int OwnerId { get; set; }
        public DateTime Expires { get; set; }
        public bool IsValid() => Expires > DateTime.UtcNow;
    }
}
