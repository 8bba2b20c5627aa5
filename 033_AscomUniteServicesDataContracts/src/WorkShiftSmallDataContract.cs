/*
 * Extends the compact work shift record with an organization id; its ToString repeats the base
 * format, so the organization id is not shown.
 */
using System.Runtime.Serialization;
using System.Globalization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class WorkShiftSmallDataContract : WorkShiftLiteDataContract
    {
        [DataMember]
        public int OrganizationId { get; set; }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "{0} {1} - {2} {3}", Name, Start, IsActive ? "active" : "inactive", IsChanged ? "changed" : "not changed");
    }
}
