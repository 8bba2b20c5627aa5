/*
 * Describes module categories by service address, module and broadcast or multicast flags. It
 * includes smaller and extended variants: an id-and-service view, one with a device count and one
 * with an in-use flag. A composite category lists its parts as Ip and ServiceExtension pairs.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class CategoryCompositePartContract 
    {
        [DataMember]
        public string Ip { get; set; }
        [DataMember]
        public string ServiceExtension { get; set; }
    }

    [DataContract]
    public class CategoryContract : IDataContract
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public byte[] Timestamp { get; set; }
        [DataMember]
        public int ModuleCategoryId { get; set; }
        [DataMember]
        public string Ip { get; set; }
        [DataMember]
        public string Service { get; set; }
        [DataMember]
        public string ServiceExtension { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public bool Broadcast { get; set; }
        [DataMember]
        public bool Multicast { get; set; }
        /// <summary>
        /// IsComposite is set apart from CompositeParts. CompositeParts has no initializer, so it
        /// may be null whatever this flag says.
        /// </summary>
        [DataMember]
        public bool IsComposite { get; set; }
        [DataMember]
        public IEnumerable<CategoryCompositePartContract> CompositeParts { get; set; }
        [DataMember]
        public int ModuleId { get; set; }
        [DataMember]
        public string ModuleName { get; set; }
        [DataMember]
        public int ModuleKind { get; set; }
    }
    
    [DataContract]
    public class CategorySmallContract
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Service { get; set; }
    }

    /// <summary>
    /// Inherits every category member and adds the number of devices.
    /// </summary>
    [DataContract]
    public class CategoryWithDeviceCountContract : CategoryContract
    {
        [DataMember]
        public int DeviceCount { get; set; }
    }

    /// <summary>
    /// Inherits every category member and adds whether the category is in use.
    /// </summary>
    [DataContract]
    public class CategoryWithInUseIndicationContract : CategoryContract
    {
        [DataMember]
        public bool InUse { get; set; }
    }
}
