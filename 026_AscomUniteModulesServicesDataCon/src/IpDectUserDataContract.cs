/*
 * Holds one IpDect user as strings, booleans and an integer: id, user data, number, name and
 * authentication name, password and pin, display and idle display text, the cfu, cfb and cfnr
 * strings, the dndInt, dndExt and cwi flags, the ipei, a registration integer and device data.
 */
namespace Ascom.Unite.Modules.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class IpDectUserDataContract
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "userData")]
        public string UserData { get; set; }

        [DataMember(Name = "number")]
        public string Number { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "authName")]
        public string AuthName { get; set; }

        /// <summary>
        /// Password and pin are plain string members here and are written to the payload exactly as
        /// set.
        /// </summary>
        [DataMember(Name = "password")]
        public string Password { get; set; }

        [DataMember(Name = "pin")]
        public string Pin { get; set; }

        [DataMember(Name = "displayName")]
        public string DisplayName { get; set; }

        [DataMember(Name = "idleDisplay")]
        public string IdleDisplay { get; set; }

        [DataMember(Name = "cfu")]
        public string Cfu { get; set; }
        
        [DataMember(Name = "cfb")]
        public string Cfb { get; set; }

        [DataMember(Name = "cfnr")]
        public string Cfnr { get; set; }

        /// <summary>
        /// The boolean flags read false and Registration reads 0 when their members are absent, so
        /// absent and explicitly false or zero look the same.
        /// </summary>
        [DataMember(Name = "dndInt")]
        public bool DndInt { get; set; }

        [DataMember(Name = "dndExt")]
        public bool DndExt { get; set; }

        [DataMember(Name = "cwi")]
        public bool Cwi { get; set; }

        [DataMember(Name = "ipei")]
        public string Ipei { get; set; }

        [DataMember(Name = "registration")]
        public int Registration { get; set; }

        [DataMember(Name = "deviceData")]
        public string DeviceData { get; set; }
    }
}
