/*
 * Same shape as the category query with nothing added; the three-argument constructor passes
 * straight to the base, so the group and integration ids stay null.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationSettingCategoryMiniQuery : ApplicationSettingCategoryQuery
    {
        public ApplicationSettingCategoryMiniQuery()
        {
        }

        public ApplicationSettingCategoryMiniQuery(Guid applicationIdentifier, string categoryKey, bool categoryKeyStartsWith = false) : base(applicationIdentifier, categoryKey, categoryKeyStartsWith)
        {
        }
    }
}
