/*
 * Query pairing an arbitrary object with an application guid and a numeric category id, all set by
 * its only constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationSettingObjectByCategoryIdQuery : Query
    {
        public ApplicationSettingObjectByCategoryIdQuery(object @object, Guid applicationIdentifier, int categoryId)
        {
            Object = @object;
            ApplicationIdentifier = applicationIdentifier;
            CategoryId = categoryId;
        }
        
        /// <summary>
        /// Because the property is typed as object, its runtime type must be known to the data
        /// contract serializer to round-trip.
        /// </summary>
        [DataMember]
        public object Object { get; set; }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }

        [DataMember]
        public int CategoryId { get; set; }
    }
}
