using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Reports the swing state of one location. CurrentOrganization is nullable, so it can be
    /// absent, and IsActive tells whether a swing is under way.
    /// </summary>
    [DataContract]
    public class SwingStateDataContract
    {

        #region Properties

        /// <summary>
        /// Gets/sets the id of the site.
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// Gets/sets the id of the location (i.e. the patient room).
        /// </summary>
        [DataMember]
        public int LocationId { get; set; }

        /// <summary>
        /// Gets/sets the id of the current organization.
        /// </summary>
        [DataMember]
        public int? CurrentOrganization { get; set; }

        /// <summary>
        /// Gets/sets the indicator that tells if the operation is active (i.e. there is an ongoing swing).
        /// </summary>
        [DataMember]
        public bool IsActive { get; set; }

        #endregion

    }
}
