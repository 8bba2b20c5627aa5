using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// This class describes the username and password for LifetimeSupervision and should only be used if LifetimeSupervision is NOT used
    /// </summary>
    public class Supervision
    {
        /// <summary>
        /// Contains the username for LifetimeSupervision
        /// </summary>
        public const string UserName = "Supervision_{E51F6547-0892-4D00-8420-83F098C2528C}";

        /// <summary>
        /// Contains the password for LifetimeSupervision
        /// </summary>
        public const string Password = "<SUPERVISION_PASSWORD>";
    }

    /// <summary>
    /// Contains the current status of Unite lifetime supervision
    /// </summary>
    [DataContract]
    public class SupervisionDataContract
    {
        /// <summary>
        /// Contains the current status code
        /// </summary>
        [DataMember]
        public StatusCode StatusCode { get; set; }

        /// <summary>
        /// Contains a message mostly relevant if something is wrong
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
