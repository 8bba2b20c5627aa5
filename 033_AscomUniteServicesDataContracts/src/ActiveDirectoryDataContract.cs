/*
 * Holds the settings of one directory connection as a serializable contract: the site it belongs
 * to, the domain and container, a login name and password, connection options and a set of on/off
 * switches. ActiveDirectoryGroupDataContract holds an instance of this type, so each group carries
 * its connection settings with it.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    [DataContract]
    public class ActiveDirectoryDataContract
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public SiteDataContract Site { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string DomainContainer { get; set; }

        /// <summary>
        /// This is a plain int rather than an enum, and the contract itself gives the numbers no
        /// meaning.
        /// </summary>
        [DataMember]
        public int DomainContextType { get; set; }

        [DataMember]
        public string Password { get; set; }

        [DataMember]
        public string Username { get; set; }

        [DataMember]
        public string RunningUser { get; set; }

        [DataMember]
        public bool EnableAutomaticSync { get; set; }

        [DataMember]
        public bool EnableOrganizationSetting { get; set; }

        [DataMember]
        public bool EnableAccessRightsSetting { get; set; }

        [DataMember]
        public bool EnableCompetenceCredentialsSetting { get; set; }

        [DataMember]
        public bool EnableDeviceTypeSetting { get; set; }

        [DataMember]
        public bool EnableSharedDeviceTypesWithCategorySetting { get; set; }

        [DataMember]
        public bool EnableTitleSetting { get; set; }

        [DataMember]
        public bool EnableSettingsGroups { get; set; }

        /// <summary>
        /// It shares the Enable prefix of the bool switches around it, but it holds a value of its
        /// own mode enum, not a flag.
        /// </summary>
        [DataMember]
        public ActiveDirectoryImportInitialsModeDataContract EnableInitialSetting { get; set; }

        [DataMember]
        public bool EnableNumericalUserIdSetting { get; set; }

        [DataMember]
        public bool EnablePinSetting { get; set; }

        [DataMember]
        public ActiveDirectorySourceKindDataContract ActiveDirectorySourceKind { get; set; }

        [DataMember]
        public bool UseSecureSocketLayer { get; set; }
    }
}
