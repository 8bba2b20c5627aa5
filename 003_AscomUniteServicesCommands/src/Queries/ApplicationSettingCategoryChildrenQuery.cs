/*
 * Query naming one application by guid and one category key; the parameterless constructor leaves
 * the guid as Guid.Empty and the key null.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationSettingCategoryChildrenQuery : Query
    {
        public ApplicationSettingCategoryChildrenQuery()
        {
        }

        public ApplicationSettingCategoryChildrenQuery(Guid applicationIdentifier, string categoryKey)
        {
            this.ApplicationIdentifier = applicationIdentifier;
            // No checks are made, so a null or empty categoryKey is stored as is.
            this.CategoryKey = categoryKey;
        }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }
    
        [DataMember]
        public string CategoryKey { get; set; }
    }
}
