/*
 * Adds an Id to each field inherited from UserAvailabilityProfileAddOrUpdateCommand, reusing that
 * command's shape.
 */
using Ascom.Unite.Services.Commands.Commands.Internal;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.DataContracts
{
    [DataContract]
    public class UserAvailabilityProfileContract : UserAvailabilityProfileAddOrUpdateCommand
    {
        [DataMember]
        public int Id { get; set; }
    }
}
