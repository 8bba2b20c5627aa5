using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Describes one swing request for a location (patient room) within a site and integration.
    /// Subtypes such as SwingToOrganizationOperationDataContract add the target of the swing.
    /// </summary>
    [DataContract]
    public class SwingOperationDataContract
    {

        #region Properties

        /// <summary>
        /// Gets/sets the id of the site.
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// Gets/sets the id of the integration.
        /// </summary>
        [DataMember]
        public int IntegrationId { get; set; }

        /// <summary>
        /// Gets/sets the id of the location (i.e. the patient room).
        /// </summary>
        [DataMember]
        public int LocationId { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// Makes a copy of the current instance.
        /// </summary>
        /// <returns></returns>
        public SwingOperationDataContract Clone()
        {
            // Clone copies the instance member by member. Called on a
            // SwingToOrganizationOperationDataContract, it returns that subtype
            // with OrganizationId included.
            return (SwingOperationDataContract)MemberwiseClone();
        }

        #endregion

    }
}
