/*
 * Result record that bundles work-shift and user assignment lists, the current and base work
 * shifts, catch-net-only device addresses, and the activation time and account.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class GetAssignmentsResultDataContract
    {
        [DataMember]
        public IEnumerable<WorkShiftAssignmentSmallDataContract> WorkShiftAssignmentsSmall { get; set; }

        [DataMember]
        public IEnumerable<UserAssignmentLiteDataContract> UserAssignmentsLite { get; set; }

        [DataMember]
        public WorkShiftDataContract WorkShift { get; set; }

        [DataMember]
        public WorkShiftDataContract BaseWorkShift { get; set; }

        [DataMember]
        public IEnumerable<DeviceAddressDataContract> CatchNetOnlyDeviceAdresses { get; set; }

        /// <summary>
        /// DateTime is not nullable, so an unset value carries DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime ActivationDateTime { get; set; }

        [DataMember]
        public string ActivatedByUserAccount { get; set; }
    }
}
