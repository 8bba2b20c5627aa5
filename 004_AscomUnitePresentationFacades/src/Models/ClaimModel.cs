using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// This type defines a claim for an end user, which indicates if that end user is allowed to open a session on a server endpoint.
    /// </summary>
    public class ClaimModel : NotificationModel
    {
        #region Properties

        /// <summary>
        /// A Guid id; it stays Guid.Empty until one is assigned.
        /// </summary>
        private Guid id;

        /// <summary>
        /// The id of the claim.
        /// </summary>
        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        private string displayName;

        /// <summary>
        /// The display name of the claim.
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }
            set
            {
                displayName = value;
                OnPropertyChanged(() => DisplayName);
            }
        }

        private ServerEndpointModel serverEndpoint;

        /// <summary>
        /// The server endpoint to which the claim belongs.
        /// </summary>
        public ServerEndpointModel ServerEndpoint
        {
            get
            {
                return serverEndpoint;
            }
            set
            {
                serverEndpoint = value;
                OnPropertyChanged(() => ServerEndpoint);
            }
        }

        private string claimType;

        /// <summary>
        /// The claim type of the claim.
        /// </summary>
        public string ClaimType
        {
            get
            {
                return claimType;
            }
            set
            {
                claimType = value;
                OnPropertyChanged(() => ClaimType);
            }
        }

        /// <summary>
        /// The field shares its name with the setter keyword, so the setter must write this.value.
        /// </summary>
        private string value;

        /// <summary>
        /// The claim value/values of the claim.
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                // Without "this.", the parameter would be assigned to itself and the field would
                // never change.
                this.value = value;
                OnPropertyChanged(() => Value);
            }
        }

        /// <summary>
        /// Held as free text; nothing here checks it against Value.
        /// </summary>
        private string valueType;

        /// <summary>
        /// The type of claims value
        /// </summary>
        public string ValueType
        {
            get
            {
                return valueType;
            }
            set
            {
                valueType = value;
                OnPropertyChanged(() => ValueType);
            }
        }

        #endregion
    }
}
