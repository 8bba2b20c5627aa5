/*
 * Describes a paged request for SIM card information, matched by record ids, identifiers, phone
 * numbers or patterns. Each convenience constructor and static factory builds exactly one filter
 * that fills a single list. The caller therefore picks the criterion by the overload or factory
 * they call. Several prepared filters can be passed at once through the filter-array constructor.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class SimCardInformationQuery : PaginatedQuery
    {
        [DataMember]
        public IEnumerable<SimCardInformationFilter> Filters { get; set; }

        public SimCardInformationQuery()
        {
        }

        public SimCardInformationQuery(params SimCardInformationFilter[] filters)
        {
            // Copies the filters into a new List, detached from the caller's array.
            Filters = new List<SimCardInformationFilter>(filters);
        }

        public SimCardInformationQuery(params int[] ids) : this(new SimCardInformationFilter(ids))
        {
        }

        /// <summary>
        /// Strings passed here become Identifiers, never phone numbers or patterns.
        /// </summary>
        public SimCardInformationQuery(params string[] identifiers) : this(new SimCardInformationFilter(identifiers))
        {
        }

        /// <summary>
        /// A second params string[] constructor cannot coexist with the identifiers one. Phone
        /// numbers and patterns therefore go through these named factories, and each factory sets
        /// only its own list.
        /// </summary>
        public static SimCardInformationQuery QueryByPhoneNumbers(params string[] phoneNumbers) =>
            new SimCardInformationQuery(new SimCardInformationFilter { PhoneNumbers = new List<string>(phoneNumbers) });

        public static SimCardInformationQuery QueryByPatterns(params string[] patterns) =>
            new SimCardInformationQuery(new SimCardInformationFilter { Patterns = new List<string>(patterns) });

        /// <summary>
        /// Shows the inherited paging values and only whether Filters is non-null.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder("{ " + $"BC:{BatchCount} I: {Index} F: {(Filters != null ? "Yes" : "No")}" + " }");

            return builder.ToString();
        }
    }

    [DataContract]
    public class SimCardInformationFilter
    {
        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> Identifiers { get; set; }

        [DataMember]
        public IEnumerable<string> PhoneNumbers { get; set; }

        [DataMember]
        public IEnumerable<string> Patterns { get; set; }

        public SimCardInformationFilter()
        {
        }

        public SimCardInformationFilter(params int[] ids)
        {
            this.Ids = new List<int>(ids);
        }

        public SimCardInformationFilter(params string[] identifiers)
        {
            this.Identifiers = new List<string>(identifiers);
        }
    }
}
