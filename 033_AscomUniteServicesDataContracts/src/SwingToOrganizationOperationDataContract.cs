using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Ascom.Unite.Services.DataContracts
{
    /// <summary>
    /// Carries the id of the organization the location swings to. It inherits the site, integration
    /// and location ids, and the inherited Clone copies OrganizationId too.
    /// </summary>
    [DataContract]
    public class SwingToOrganizationOperationDataContract : SwingOperationDataContract
    {

        #region Properties

        /// <summary>
        /// Gets/sets the organization to which the swing is carried out to.
        /// </summary>
        [DataMember]
        public int OrganizationId { get; set; }

        #endregion

    }
}
