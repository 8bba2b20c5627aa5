/*
 * Builds paginated alert queries from one or more AlertFilter objects. Each convenience
 * constructor and the UspIds factory wraps its arguments in a single filter and chains to the
 * params-filter constructor. That constructor copies the filters into a list. Filter fields that
 * are not given stay null or false.
 */
namespace Ascom.Unite.Services.Commands.Queries
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using DataContracts;
    using UtilityLibrary.Functional;

    [DataContract]
    public class AlertQuery : PaginatedQuery
    {
        public AlertQuery()
        { }

        /// <summary>
        /// Copies the filters into a new list, so later changes to the caller's array do not show;
        /// passing a null array makes the List constructor throw.
        /// </summary>
        public AlertQuery(params AlertFilter[] filters)
        {
            Filters = new List<AlertFilter>(filters);
        }

        /// <summary>
        /// Arguments left null leave the matching filter field null, not an empty list; e.g.
        /// AlertQuery("app") gives Applications ["app"] and null Categories and SendStatus. A call
        /// with no arguments binds to the parameterless constructor instead, which leaves Filters
        /// null.
        /// </summary>
        public AlertQuery(string application = null, AlertCategoryEnum? category = null, AlertSendStatusEnum? sendStatus = null)
            : this(
                new AlertFilter
                {
                    Applications = application is null ? null : Seq.One(application),
                    Categories = category is null ? null : Seq.One(category.Value),
                    SendStatus = sendStatus
                })
        { }

        /// <summary>
        /// new AlertQuery(3, 7) yields one filter with Ids [3, 7]; the AlertFilter(int[])
        /// constructor also turns on IncludeMultiRedirectionAlerts.
        /// </summary>
        public AlertQuery(params int[] ids)
            : this(new AlertFilter(ids)) { }

        /// <summary>
        /// Only SendStatus is set; IncludeMultiRedirectionAlerts stays false, unlike with the
        /// id-based constructor.
        /// </summary>
        public AlertQuery(AlertSendStatusEnum sendStatus)
            : this(
                  new AlertFilter
                  {
                      SendStatus = sendStatus
                  })
        { }

        /// <summary>
        /// The DateTime is stored as given; nothing here converts it to UTC or checks its Kind.
        /// </summary>
        public AlertQuery(AlertSendStatusEnum sendStatus, DateTime dateTimeUtc, bool includeMultiRedirectionAlerts = false)
            : this(
                  new AlertFilter
                  {
                      SendStatus = sendStatus,
                      DateTimeUtc = dateTimeUtc,
                      IncludeMultiRedirectionAlerts= includeMultiRedirectionAlerts
                  })
        { }
        
        [DataMember]
        public IEnumerable<AlertFilter> Filters { get; set; }

        [DataMember]
        public bool? UseExtendedRedirectionReporting { get; set; }

        [DataMember]
        public bool UseDescendingOrder { get; set; }

        /// <summary>
        /// One filter with only UspIds set, copied into a new list; IncludeMultiRedirectionAlerts
        /// stays false.
        /// </summary>
        public static AlertQuery GetByUspIds(params long[] uspIds)
        {
            var filter = new AlertFilter
            {
                UspIds = new List<long>(uspIds)
            };
            return new AlertQuery(filter);
        }
    }

    [DataContract]
    public class AlertFilter
    {
        public AlertFilter()
        { }

        /// <summary>
        /// IncludeMultiRedirectionAlerts becomes true only on this id path; the parameterless
        /// constructor leaves it false.
        /// </summary>
        public AlertFilter(params int[] ids)
        {
            Ids = new List<int>(ids);
            IncludeMultiRedirectionAlerts = true;
        }

        [DataMember]
        public IEnumerable<int> Ids { get; set; }

        [DataMember]
        public IEnumerable<string> Applications { get; set; }

        [DataMember]
        public IEnumerable<AlertCategoryEnum> Categories { get; set; }

        [DataMember]
        public AlertSendStatusEnum? SendStatus { get; set; }

        [DataMember]
        public IEnumerable<long> UspIds { get; set; }

        [DataMember]
        public bool IncludeMultiRedirectionAlerts { get; set; }

        [DataMember]
        public DateTime? DateTimeUtc { get; set; }

        [DataMember]
        public bool? HasCreatedByUserId { get; set; }

        [DataMember]
        public List<int> CreatedByUserId { get; set; }

        [DataMember]
        public bool? Archived { get; set; }

        [DataMember]
        public AlertActionEnum? Action { get; set; }

        [DataMember]
        public List<int> OrganizationIds { get; set; }

        [DataMember]
        public string SearchValue { get; set; }

        [DataMember]
        public DateTime? MinDateTimeUtc { get; set; }
    }
}
