/*
 * Query result returning a user or messaging group contract, a status code and an integer for the
 * multi-device mode used.
 */
using System.Runtime.Serialization;
using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Services.Commands.QueryResults.Internal
{
    [DataContract]
    public class UserOrMessagingGroupQueryResult : QueryResult
    {
        /// <summary>
        /// The codes use HTTP-style values: 400, 404 and 409.
        /// </summary>
        [DataContract]
        public enum StatusCodes
        {
            [EnumMember] Ok = 0,
            [EnumMember] BadRequest = 400,
            [EnumMember] NotFound = 404,
            [EnumMember] Occupied = 409
        }

        [DataMember]
        public UserOrMessagingGroupUscContract UserOrMessagingGroupUsc { get; set; }

        /// <summary>
        /// Not a DataMember; the value lives in the inherited Status, so setting NotFound stores
        /// 404 and reading Status 409 gives Occupied.
        /// </summary>
        public StatusCodes StatusCode
        {
            get => (StatusCodes)Status;
            set => Status = (int)value;
        }

        [DataMember]
        public int MultiDeviceModeUsed { get; set; }
    }
}
