using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Scheduling info is not marked as a data member, so the serializer skips it under
    /// DataContract rules.
    /// </summary>
    [DataContract]
    public class ScheduleAlertCommand : SendAlertCommand
    {
        public AlertSchedulingInfo SchedulingInfo { get; set; } = new AlertSchedulingInfo();
    }

    /// <summary>
    /// Its members are not data members either, so neither value is serialized.
    /// </summary>
    [DataContract]
    public class AlertSchedulingInfo
    {
        public DateTime? NextSendTimeUtc { get; set; }
        public string CronExpression { get; set; }
    }
}
