namespace Ascom.Unite.Services.Commands.QueryResults
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// This file is generated from the Storyboard and must not be changed manually.
    /// <see>Query</see>
    /// <see>QueryHandler</see>
    /// </summary>
    [DataContract]
    public class IntegrationExtensionDataQueryResult : QueryResult
    {
        /// <summary>
        /// Gets or sets the element.
        ///          Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The element.
        /// </value>
        [Obsolete("Replaced by TemplateExtensionData.")]
        [DataMember]
        public string ExtensionData { get; set; }

        /// <summary>
        /// Gets or sets the element.
        ///          Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The element.
        /// </value>
        [DataMember]
        public XElement TemplateExtensionData { get; set; }

        /// <summary>
        /// Gets or sets the element.
        ///          Generated according to Storyboard
        /// </summary>
        /// <value>
        /// The element.
        /// </value>
        [DataMember]
        public XElement IntegrationExtensionData { get; set; }
    }
}
