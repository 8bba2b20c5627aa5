/*
 * Paginated query scoped to one application guid; the parameterless constructor leaves it as
 * Guid.Empty, and the paging fields keep their inherited defaults.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationSettingMenuQuery : PaginatedQuery
    {
        public ApplicationSettingMenuQuery ()
        {
        }

        public ApplicationSettingMenuQuery (Guid applicationIdentifier)
        {
            this.ApplicationIdentifier = applicationIdentifier;
        }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }
    }
}
