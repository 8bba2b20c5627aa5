/*
 * Module record with its identity, credentials, kind, addressing, licensing role, site and state.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class ModuleDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public ModuleTypeDataContract Kind { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Prefix { get; set; }

        [DataMember]
        public string ForwardingAddress { get; set; }

        /// <summary>
        /// A bare int, with no enum in this contract to give its values meaning.
        /// </summary>
        [DataMember]
        public int Mode { get; set; }

        [DataMember]
        public LicensingRoleDataContract LicensingRole { get; set; }

        /// <summary>
        /// Carried as a Uri and also as a separate Ip string, with no check that the two agree.
        /// </summary>
        [DataMember]
        public Uri Uri { get; set; }

        [DataMember]
        public string Ip { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public ModuleStateDataContract State { get; set; }

        [DataMember]
        public string SoftwareName { get; set; }
    }
}
