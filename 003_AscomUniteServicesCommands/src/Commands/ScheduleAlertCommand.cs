using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Scheduling info is marked as a data member, so the serializer includes it under
    /// DataContract rules.
    /// </summary>
    [DataContract]
    public class ScheduleAlertCommand : SendAlertCommand
    {
        [DataMember]
        public AlertSchedulingInfo SchedulingInfo { get; set; } = new AlertSchedulingInfo();
    }

    /// <summary>
    /// Its members are data members too, so both values are serialized.
    /// </summary>
    [DataContract]
    public class AlertSchedulingInfo
    {
        [DataMember]
        public DateTime? NextSendTimeUtc { get; set; }
        [DataMember]
        public string CronExpression { get; set; }
    }
}
