/*
 * Assign-adapter query whose argument-taking constructors each build exactly one filter for a
 * given application and organization, optionally narrowed to a single id.
 */
namespace Ascom.Unite.Services.Commands.Queries
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class AssignAdapterEventIdsQuery : AssignAdapterQuery
    {
        public AssignAdapterEventIdsQuery()
        { }

        public AssignAdapterEventIdsQuery(Guid applicationIdentifier, int organizationId)
        {
            this.ApplicationIdentifier = applicationIdentifier;

            // Ids stays null in this filter, so only the organization narrows it.
            this.Filters = new[]
            {
                new AssignAdapterFilter
                {
                    OrganizationIds = new[] { organizationId }
                }
            };
        }

        public AssignAdapterEventIdsQuery(Guid applicationIdentifier, int organizationId, int id)
        {
            this.ApplicationIdentifier = applicationIdentifier;

            this.Filters = new[]
            {
                new AssignAdapterFilter
                {
                    // E.g. (app, 5, 12) gives one filter with Ids [12] and OrganizationIds [5].
                    Ids = new []{ id },
                    OrganizationIds = new[] { organizationId }
                }
            };
        }
    }
}
