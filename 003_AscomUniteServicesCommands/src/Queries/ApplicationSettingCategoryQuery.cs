/*
 * Paginated query holding an application guid, a category key with a starts-with flag, and
 * optional messaging group and integration ids; paging fields keep their inherited defaults.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationSettingCategoryQuery : PaginatedQuery
    {
        public ApplicationSettingCategoryQuery()
        {
        }

        /// <summary>
        /// Every parameter after the guid is optional; e.g. (appId, key) sets only the key and
        /// leaves the flag false and both ids null.
        /// </summary>
        public ApplicationSettingCategoryQuery(Guid applicationIdentifier, string categoryKey = null, bool categoryKeyStartsWith = false, int? messagingGroupId = null, int? integrationId = null)
        {
            this.ApplicationIdentifier = applicationIdentifier;
            this.CategoryKey = categoryKey;
            this.CategoryKeyStartsWith = categoryKeyStartsWith;
            this.MessagingGroupId = messagingGroupId;
            this.IntegrationId = integrationId;
        }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }
    
        [DataMember]
        public string CategoryKey { get; set; }

        [DataMember]
        public bool CategoryKeyStartsWith { get; set; }

        [DataMember]
        public int? MessagingGroupId { get; set; }

        [DataMember]
        public int? IntegrationId { get; set; }
    }
}
