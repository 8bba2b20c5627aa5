/*
 * Describes one image as a caption paired with a URL string.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.EventView.Services.DataContracts
{
    [DataContract]
    public class ImageDataContract
    {
        [DataMember]
        public string Caption { get; set; }

        [DataMember]
        public string Url { get; set; }
    }
}
