using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Defines a set of Devices and SipAcounts for the same User
    /// </summary>
    [DataContract]
    public class SyncUserDataContract
    {
        #region Properties

        /// <summary>
        /// The identity of the SyncUser.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The user id in the source module, which matches the user across syncs.
        /// </summary>
        [DataMember]
        public int ModuleUserId { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string Title { get; set; }

        /// <summary>
        /// Call id of the device that is the user's main device among SyncDevices.
        /// </summary>
        [DataMember]
        public string MainDeviceCallId { get; set; }

        /// <summary>
        /// Indicates if the user is already imported in the database.
        /// </summary>
        public bool IsImported { get; set; }

        /// <summary>
        /// The module this user was synced from.
        /// </summary>
        [DataMember]
        public int ModuleId { get; set; }

        [DataMember]
        public IEnumerable<SyncDeviceDataContract> SyncDevices { get; set; }

        [DataMember]
        public string SipUserId { get; set; }

        /// <summary>
        /// Names of the shared services the user takes part in.
        /// </summary>
        [DataMember]
        public IEnumerable<string> SharedServices
        {
            // An auto property, so an empty collection and null are sent as they are given.
            get; 
            set;
        }

        /// <summary>
        /// The credential members below have no DataMember, so they are never serialized over the
        /// service.
        /// </summary>
        [DataMember]
        public string NumericalUserId { get; set; }

        /// <summary> This property is excluded from AD sync.</summary>
        public string SipPassword { get; set; } 

        /// <summary> This property is excluded from AD sync.</summary>
        public string Pin { get; set; } 

        /// <summary> This property is excluded from AD sync.</summary>
        public string Password { get; set; }

        /// <summary> This property is excluded from AD sync.</summary>
        public string PasswordSalt { get; set; }

        /// <summary> This property is excluded from AD sync.</summary>
        public PasswordHashKind PasswordHashKind { get; set; }
        #endregion
    }
}
