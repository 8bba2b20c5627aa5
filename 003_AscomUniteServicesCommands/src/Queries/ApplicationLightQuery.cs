/*
 * Application query with a nested filter type; each argument-taking constructor builds a
 * one-element filter array from an optional active flag and optional application guids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationLightQuery : Query
    {
        public ApplicationLightQuery()
        {   
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, which leaves Filters
        /// null, whereas this one always yields one filter even when isActive is null.
        /// </summary>
        public ApplicationLightQuery(bool? isActive = null)
        {
            this.Filters = new ApplicationFilter[] { new ApplicationFilter(isActive) };
        }

        public ApplicationLightQuery(bool? isActive, params Guid[] applicationIdentifiers)
        {
            // With no guids passed, applicationIdentifiers is an empty array rather than null, and
            // the array is stored without copying.
            this.Filters = new ApplicationFilter[] { new ApplicationFilter(isActive, applicationIdentifiers) };
        }

        [DataMember]
        public IEnumerable<ApplicationFilter> Filters { get; set; }

        [DataContract]
        public class ApplicationFilter
        {
            /// <summary>
            /// Both values are stored as given, with no copying or checks.
            /// </summary>
            public ApplicationFilter(bool? isActive = null, IEnumerable<Guid> applicationIdentifiers = null) 
            {
                this.IsActive = isActive;
                this.ApplicationIdentifiers = applicationIdentifiers;
            }

            [DataMember]
            public bool? IsActive { get; set; }

            [DataMember]
            public IEnumerable<Guid> ApplicationIdentifiers { get; set; }
        }
    }
}
