using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates role.
    /// </summary>
    public class RoleModel : TimestampModel
    {
        #region Main properties
        /// <summary>
        /// Holds field value for <see cref="Id"/> property.
        /// </summary>
        private Guid id;

        /// <summary>
        /// Holds field value for <see cref="Name"/> property.
        /// </summary>
        private string name;

        /// <summary>
        /// Holds field value for <see cref="Claims"/> property.
        /// </summary>
        private IEnumerable<ClaimModel> claims;

        /// <summary>
        /// Holds field value for <see cref="ServerEndpoint"/> property.
        /// </summary>
        private ServerEndpointModel serverEndpoint;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public Guid Id
        {
            get => this.id;
            set
            {
                // Every assignment raises PropertyChanged; there is no check for an unchanged
                // value.
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get => this.name;
            set
            {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        /// <summary>
        /// Gets or sets the claims.
        /// </summary>
        public IEnumerable<ClaimModel> Claims
        {
            get => this.claims;
            set
            {
                // Claims are stored by reference. Changing the list in place raises nothing on
                // this role.
                this.claims = value;
                this.OnPropertyChanged(() => this.Claims);
            }
        }

        /// <summary>
        /// Gets or sets the server endpoint.
        /// </summary>
        public ServerEndpointModel ServerEndpoint
        {
            get => this.serverEndpoint;
            set
            {
                // The endpoint instance may be shared with other models that hold the same
                // reference.
                this.serverEndpoint = value;
                this.OnPropertyChanged(() => this.ServerEndpoint);
            }
        }
        #endregion
    }
}
