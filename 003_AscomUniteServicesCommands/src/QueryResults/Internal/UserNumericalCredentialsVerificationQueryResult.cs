/*
 * Numerical credential check result pairing a typed credential status with the matched user or
 * messaging group contract.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults.Internal
{
    [DataContract]
    public class UserNumericalCredentialsVerificationQueryResult : QueryResult
    {
        /// <summary>
        /// Casts to and from the inherited integer Status, so both names always hold the same
        /// value.
        /// </summary>
        [DataMember]
        public CredentialStatus CredentialStatus
        {
            get => (CredentialStatus)Status;
            set => Status = (int)value;
        }

        [DataMember]
        public UserOrMessagingGroupUscContract User;
    }
}
