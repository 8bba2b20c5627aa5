/*
 * Describes one API version entry: an integer version, optional limitation and operation parts, a
 * sync version and a separate set of request operations, all under camelCase wire names.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ApiVersionDataContract
    {
        [DataMember(Name = "apiVersion")]
        public int Version { get; set; }

        [DataMember(Name = "limitations", IsRequired = false)]
        public LimitationDataContract Limitation { get; set; }

        [DataMember(Name = "operations", IsRequired = false)]
        public OperationDataContract Operation { get; set; }

        /// <summary>
        /// When syncVersion is absent the property stays 0, so a sent 0 and a missing value look
        /// the same.
        /// </summary>
        [DataMember(Name = "syncVersion", IsRequired = false)]
        public int SyncVersion { get; set; }

        [DataMember(Name = "requestOperations", IsRequired = false)]
        public OperationDataContract RequestOperation { get; set; }
    }
}
