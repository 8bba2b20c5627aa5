namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The Battery condition.
    /// </summary>
    public class BatteryConditionDataContract
    {
        /// <summary>
        /// Gets or sets the comparison.
        /// </summary>
        [DataMember]
        public int Comparison { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember]
        public string? Value { get; set; }

        /// <summary>
        /// Gets or sets the integration id.
        /// </summary>
        [DataMember]
        public int IntegrationId { get; set; }
    }
}
