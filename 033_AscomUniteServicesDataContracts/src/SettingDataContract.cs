/*
 * WCF contract for one setting. It carries the current and default values as strings, a display
 * name and a kind. Settings can nest, because GroupSettings holds more instances of this same
 * contract.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class SettingDataContract
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Value { get; set; }

        [DataMember]
        public string DefaultValue { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public SettingKindDataContract Kind { get; set; }

        [DataMember]
        public Dictionary<int, string> EnumOptions { get; set; }

        /// <summary>
        /// Recursive: each child is itself a SettingDataContract and may hold its own
        /// GroupSettings.
        /// </summary>
        [DataMember]
        public ICollection<SettingDataContract> GroupSettings { get; set; }
    }
}
