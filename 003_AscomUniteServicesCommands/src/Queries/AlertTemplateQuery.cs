/*
 * Paginated alert-template query built from AlertTemplateFilter objects; the id constructor and
 * the organization factory each wrap their arguments in one filter.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class AlertTemplateQuery : PaginatedQuery
    {
        public AlertTemplateQuery()
        {
        }

        public AlertTemplateQuery(params AlertTemplateFilter[] filters)
        {
            // The outer filters are copied into a new list, but the arrays inside each filter are
            // not.
            this.Filters = new List<AlertTemplateFilter>(filters);
        }

        /// <summary>
        /// Ids holds the params array itself, not a copy, so it shares storage with an array the
        /// caller passes.
        /// </summary>
        public AlertTemplateQuery(params int[] ids) 
            : this(new AlertTemplateFilter() {Ids = ids}) 
        { }

        [DataMember]
        public IEnumerable<AlertTemplateFilter> Filters { get; set; }

        /// <summary>
        /// OrganizationIds likewise holds the passed array, and Ids stays null.
        /// </summary>
        public static AlertTemplateQuery ByOrganizations(params int[] organizationIds)
        {
            return new AlertTemplateQuery(new AlertTemplateFilter() { OrganizationIds = organizationIds });
        }
    }

    [DataContract]
    public class AlertTemplateFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<int> OrganizationIds { get; set; }
    }
}
