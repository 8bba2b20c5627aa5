using System;
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// Encapsulates role association.
    /// </summary>
    public class RoleAssociationModel : TimestampModel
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
        /// Holds field value for <see cref="Roles"/> property.
        /// </summary>
        private IEnumerable<RoleModel> roles;

        /// <summary>
        /// Holds field value for <see cref="ServerEndpoint"/> property.
        /// </summary>
        private ServerEndpointModel serverEndpoint;

        /// <summary>
        /// Holds field value for <see cref="OrganizationScopes"/> property.
        /// </summary>
        private IEnumerable<OrganizationScopeModel> organizationScopes;

        /// <summary>
        /// The setter has no equality guard. Every assignment, even Guid.Empty onto Guid.Empty,
        /// notifies listeners.
        /// </summary>
        public Guid Id
        {
            get => this.id;
            set
            {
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
        /// Gets or sets the roles.
        /// </summary>
        public IEnumerable<RoleModel> Roles
        {
            get => this.roles;
            set
            {
                // The sequence is stored as given and not copied. Later changes to its contents
                // raise no notification from this model.
                this.roles = value;
                this.OnPropertyChanged(() => this.Roles);
            }
        }

        /// <summary>
        /// Gets or sets the organization scopes.
        /// </summary>
        public IEnumerable<OrganizationScopeModel> OrganizationScopes
        {
            get => this.organizationScopes;
            set
            {
                this.organizationScopes = value;
                this.OnPropertyChanged(() => this.OrganizationScopes);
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
                // Only the reference is stored. Changes inside the endpoint are notified by the
                // endpoint itself, not by this association.
                this.serverEndpoint = value;
                this.OnPropertyChanged(() => this.ServerEndpoint);
            }
        }
        #endregion
    }
}
