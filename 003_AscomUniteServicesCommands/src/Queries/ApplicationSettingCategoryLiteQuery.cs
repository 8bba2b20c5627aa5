/*
 * Subclass of the category query with no extra fields; its constructor forwards the guid, key and
 * starts-with flag, leaving MessagingGroupId and IntegrationId null.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationSettingCategoryLiteQuery : ApplicationSettingCategoryQuery
    {
        public ApplicationSettingCategoryLiteQuery()
        {
        }

        public ApplicationSettingCategoryLiteQuery(Guid applicationIdentifier, string categoryKey, bool categoryKeyStartsWith = false) : base(applicationIdentifier, categoryKey, categoryKeyStartsWith)
        {
        }
    }
}
