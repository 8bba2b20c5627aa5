namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Ascom.Unite.Services.Commands.DataContracts;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class CategoryQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public IEnumerable<CategoryContract> Categories
        {
            // Categories has no initializer, so it stays null until a handler assigns it, and
            // readers must allow for null as well as for an empty sequence.
            get;
            set;
        }
    }
}
