/*
 * Query pairing an arbitrary object with an application guid and a category key string, all
 * supplied to its single constructor.
 */
using System;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class ApplicationSettingObjectByCategoryKeyQuery : Query
    {
        public ApplicationSettingObjectByCategoryKeyQuery(object @object, Guid applicationIdentifier, string categoryKey)
        {
            Object = @object;
            ApplicationIdentifier = applicationIdentifier;
            CategoryKey = categoryKey;
        }
        
        /// <summary>
        /// Declared as object, so a non-primitive value serializes only if its type is registered
        /// as a known type.
        /// </summary>
        [DataMember]
        public object Object { get; set; }

        [DataMember]
        public Guid ApplicationIdentifier { get; set; }
    
        [DataMember]
        public string CategoryKey { get; set; }
    }
}
