/*
 * Result of an authentication attempt: a success flag, a result code, a site id and a UTC time
 * until which the user is blocked.
 */
using System;

namespace Ascom.Unite.Services.Data.Models
{
    public class AuthenticateResult
    {
        public bool IsAuthenticated { get; set; }

        public AuthenticateResultEnum AuthenticateResultEnum { get; set; }

        public int SiteId { get; set; }

        public DateTime UserBlockedUntilUtc { get; set; }
    }
}
