/*
 * Links a user to a competence credential with a dynamic flag; one constructor leaves the
 * defaults, and the other sets all three properties at once.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class UserCompetenceCredentialContract
    {
        /// <summary>
        /// Leaves UserId and CompetenceCredentialId at 0 and IsDynamic false.
        /// </summary>
        public UserCompetenceCredentialContract()
        {

        }

        public UserCompetenceCredentialContract(int userId, int competenceCredentialId, bool isDynamic)
        {
            UserId = userId;
            CompetenceCredentialId = competenceCredentialId;
            IsDynamic = isDynamic;
        }

        [DataMember]
        public int UserId { get; set; }

        [DataMember]
        public int CompetenceCredentialId { get; set; }

        [DataMember]
        public bool IsDynamic { get; set; }
    }
}
