/*
 * Describes a named organization scope keyed by a Guid, as a bindable model on TimestampModel,
 * with Self and All flags, a set of organizations and a server endpoint. Each setter stores its
 * value and calls OnPropertyChanged unconditionally. Unlike OrganizationModel, this model holds
 * the organizations as whatever sequence the caller assigns, rather than copying them into a
 * collection it owns.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    #region Imported types

    using Ascom.Unite.Presentation.Facades.Models;
    using System;
    using System.Collections.Generic;

    #endregion

    #region Public types

    public class OrganizationScopeModel : TimestampModel {
        #region Public properties

        public Guid Id {
            get {
                return this.id;
            }
            set {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        public string Name {
            get {
                return this.name;
            }
            set {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        public bool Self {
            get {
                return this.self;
            }
            set {
                this.self = value;
                this.OnPropertyChanged(() => this.Self);
            }
        }

        /// <summary>
        /// All and Self are stored independently; nothing here keeps them consistent with each
        /// other or with Organizations.
        /// </summary>
        public bool All {
            get {
                return this.all;
            }
            set {
                this.all = value;
                this.OnPropertyChanged(() => this.All);
            }
        }

        public IEnumerable<OrganizationModel> Organizations {
            get {
                return this.organizations;
            }
            set {
                // The assigned reference is stored as is, so the caller's sequence is shared and
                // may be null.
                this.organizations = value;
                this.OnPropertyChanged(() => this.Organizations);
            }
        }

        public ServerEndpointModel ServerEndpoint {
            get {
                return this.serverEndpoint;
            }
            set {
                this.serverEndpoint = value;
                this.OnPropertyChanged(() => this.ServerEndpoint);
            }
        }

        #endregion

        #region Non-public properties

        private Guid id;

        private string name;

        private bool self;

        private bool all;

        private IEnumerable<OrganizationModel> organizations;

        private ServerEndpointModel serverEndpoint;

        #endregion
    }

    #endregion
}
