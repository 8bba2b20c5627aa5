/*
 * Paginated settings query for one application, keyed by category and setting key, with
 * starts-with flags, a key list, a messaging group id, and a pattern with its kind.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    using System.Collections.Generic;

    [DataContract]
    public class ApplicationSettingFullQuery : PaginatedQuery
    {
        public ApplicationSettingFullQuery()
        {
        }

        /// <summary>
        /// Only four fields are set here; CategoryKeyStartsWith, SettingKeys, MessagingGroupId,
        /// Pattern and PatternKind keep their defaults, and the enum takes its zero value.
        /// </summary>
        public ApplicationSettingFullQuery(Guid applicationIdentifier, string categoryKey = null, string settingKey = null, bool settingKeyStartsWith = false)
        {
            this.ApplicationIdentifier = applicationIdentifier;
            this.CategoryKey = categoryKey;
            this.SettingKey = settingKey;
            this.SettingKeyStartsWith = settingKeyStartsWith;
        }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public string CategoryKey { get; set; }
    
        [DataMember]
        public bool CategoryKeyStartsWith { get; set; }

        [DataMember]
        public string SettingKey { get; set; }

        [DataMember]
        public bool SettingKeyStartsWith { get; set; }

        [DataMember]
        public IEnumerable<string> SettingKeys { get; set; }

        [DataMember]
        public int? MessagingGroupId { get; set; }

        /// <summary>
        /// No constructor sets Pattern or PatternKind; both must be assigned through their
        /// properties.
        /// </summary>
        [DataMember]
        public string Pattern { get; set; }

        [DataMember]
        public ApplicationSettingPatternKind PatternKind { get; set; }
    }
}
