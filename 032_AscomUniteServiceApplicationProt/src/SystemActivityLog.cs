/*
 * Describes the systemActivityLog message: an optional log id of up to 19 characters, a real-time
 * flag, receivers, a required origin and activity id, and free details.
 */
using System.Collections.Generic;

namespace Ascom.Unite.ServiceApplicationProtocol
{
    [AsapClass(Name = "systemActivityLog")]
    public class SystemActivityLog : Usp
    {
        [AsapString(MinLength = 1, MaxLength = 19)]
        public string LogId { get; set; }

        [AsapFlag]
        public bool RealTimeOnly { get; set; }

        /// <summary>
        /// Each receiver is an Address element inside a Receivers wrapper.
        /// </summary>
        [AsapList(Path = "Receivers", ItemName = "Address")]
        public List<UniteAddressWithUserAndStatus> Receivers { get; set; }

        [AsapSection(Path = "Origin", Required = true)]
        public UniteAddressWithUserAndRoutingAndTime OrigSender { get; set; }

        [AsapString(Required = true)]
        public string ActivityId { get; set; }

        [AsapString()]
        public string Details { get; set; }
    }
}
