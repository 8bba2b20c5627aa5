/*
 * Source event with an id, an event string and a description, each marked IsRequired so
 * deserialization throws a SerializationException if any of them is missing.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SourceEventModuleDataContract
    {
        [DataMember(Name = "id", IsRequired = true)]
        public int Id { get; set; }

        [DataMember(Name = "eventString", IsRequired = true)]
        public string EventString { get; set; }

        [DataMember(Name = "description", IsRequired = true)]
        public string Description { get; set; }

        /// <summary>
        /// Example: Id 7, Description Call and EventString E1 give SourceEvent[7] - Call with
        /// eventString: E1.
        /// </summary>
        public override string ToString()
        {
            return string.Format("SourceEvent[{0}] - {1} with eventString: {2}", 
                                 this.Id, 
                                 this.Description,
                                 this.EventString);
        }
    }
}
