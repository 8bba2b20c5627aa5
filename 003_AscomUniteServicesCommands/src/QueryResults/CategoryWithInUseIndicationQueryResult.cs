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
    public class CategoryWithInUseIndicationQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the elements. Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [DataMember]
        public IEnumerable<CategoryWithInUseIndicationContract> CategoriesWithInUseIndication
        {
            // CategoriesWithInUseIndication starts as null until a handler assigns it, so
            // consumers must tell null apart from an empty sequence.
            get;
            set;
        }
    }
}
