using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;
using UserDataContract = Ascom.Unite.Modules.Services.DataContracts.UserDataContract;

namespace Ascom.Unite.Modules.Services.ModuleCommunicatorInterfaces
{
    /// <summary>
    /// Module communicator interface for users
    /// </summary>
    public interface IUserModuleCommunicator
    {
        /// <summary>
        /// Creates a new user for the specified module
        /// </summary>
        /// <param name="user">The user to create</param>
        /// <param name="module">The module context</param>
        /// <returns>The created user with new id</returns>
        UserDataContract AddUser(UserDataContract user, ModuleDataContract module);

        /// <summary>
        /// Gets the user that has the specified userId (Guid) from the specified module
        /// </summary>
        /// <param name="user">The Id of the user to query</param>
        /// <param name="module">The module to query the user from</param>
        /// <returns>The user with the specified userId</returns>
        UserDataContract GetUser(UserDataContract user, ModuleDataContract module);

        /// <summary>
        /// Gets a list of user Ids for all users defined in the specified module
        /// </summary>
        /// <param name="module">The module from where the user should be returned</param>
        /// <returns>An array of string with all the user Ids</returns>
        string[] GetUserIdList(ModuleDataContract module);

        /// <summary>
        /// Updates the user that matches the Id of the specified user in the specified module
        /// </summary>
        /// <param name="user">The user to update, the new properties will be set in the returned user</param>
        /// <param name="module">The current module context</param>
        /// <returns>The updated user</returns>
        UserDataContract UpdateUser(UserDataContract user, ModuleDataContract module);
        /// <summary>
        /// Deletes the user with the same userId as the supplied user
        /// </summary>
        /// <param name="user">The user that should be deleted</param>
        /// <param name="module">The current module context</param>
        void DeleteUser(UserDataContract user, ModuleDataContract module);

        /// <summary>
        /// Deletes all users in the specified module
        /// </summary>
        /// <param name="module">The module that all users should be deleted from</param>
        void DeleteAllUsers(ModuleDataContract module);
    }
}
