namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class DeleteOrMoveTestQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the status message
        /// </summary>
        /// <value>
        /// The status message.
        /// </value>
        [DataMember]
        public ICollection<string> StatusMessages { get; set; } = new List<string>();

        /// <summary>
        /// Gets the status code.
        /// </summary>
        /// <value>
        /// The status code.
        /// </value>
        [DataMember]
        public int HttpStatus => Status;

        /// <value>
        /// The identifier.
        /// </value>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the parent identifier.
        /// </summary>
        /// <value>
        /// The parent identifier.
        /// </value>
        [DataMember]
        public string ParentIdentifier { get; set; }
    }
}
