/*
 * Serializable query whose only data is one user id, used to ask for that user's default voice
 * number.
 */
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Queries
{
    [DataContract]
    public class DefaultVoiceNumberByUserQuery : Query
    {
        public DefaultVoiceNumberByUserQuery(int userId)
        {
            UserId = userId;
        }

        [DataMember]
        public int UserId { get; set; }
    }
}
