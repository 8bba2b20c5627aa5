/*
 * WCF contract for managing users on the server named by serverId. Get and delete pass a whole
 * UserDataContract rather than an id, and user ids come back as strings.
 */
using System.ComponentModel;
using System.ServiceModel;
using Ascom.Unite.Modules.Services.DataContracts;

namespace Ascom.Unite.Modules.Services
{
    /// <summary>
    /// WCF service contract for user module services
    /// </summary>
    [ServiceContract]
    public interface IUserService
    {
        [OperationContract(Action = "AddUser"), Description("Add a new user")]
        ResponseDataContract<UserDataContract> AddUser(string serverId, UserDataContract user);
        
        /// <summary>
        /// The C# method is UpdateUser, but clients see the Action name EditUser.
        /// </summary>
        [OperationContract(Action = "EditUser"), Description("Edit a new user")]
        ResponseDataContract<UserDataContract> UpdateUser(string serverId, UserDataContract user);

        [OperationContract(Action = "GetUser"), Description("Get a user")]
        ResponseDataContract<UserDataContract> GetUser(string serverId, UserDataContract user);

        [OperationContract(Action = "GetUserIdList"), Description("Get a list of all users")]
        ResponseDataContract<string[]> GetUserIdList(string serverId);

        /// <summary>
        /// Returns only the plain ResponseDataContract, with no user payload.
        /// </summary>
        [OperationContract(Action = "DeleteUser"), Description("Delete an existing user")]
        ResponseDataContract DeleteUser(string serverId, UserDataContract user);

        [OperationContract(Action = "DeleteAllUsers"), Description("Delete an existing user")]
        ResponseDataContract DeleteAllUsers(string serverId);
    }
}
