using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Command to delete a user.
    /// </summary>
    [DataContract]
    public class DeleteUserCommand : Command
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeleteUserCommand"/> class.
        /// </summary>
        /// <param name="id">The identifier of the user to delete.</param>
        public DeleteUserCommand(int id)
        {
            Id = id;
        }

        /// <summary>
        /// The identifier of the user to be deleted.
        /// </summary>
        [DataMember]
        public int Id { get; set; }

        /// <summary>
        /// The site that the caller belongs to.
        /// </summary>
        [DataMember]
        public int SiteId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to force delete even though user is in use.
        /// </summary>
        /// <value><c>true</c> if force delete; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ForceDelete { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to delete the associated devices.
        /// </summary>
        [DataMember]
        public bool DeleteDevices { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            // Only zero is rejected. Negative ids pass this check.
            if (Id == 0)
            {
                Errors.Add(nameof(Id), "Not a valid user");
            }

            return !Errors.Any();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
