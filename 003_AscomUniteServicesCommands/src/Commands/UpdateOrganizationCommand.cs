using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Request to rename or re-comment an organization.
    /// </summary>
    [DataContract]
    public class UpdateOrganizationCommand : Command
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        [DataMember]
        public string Comment { get; set; }

        public override bool Validate()
        {
            // Keeps earlier errors; Errors.Add throws on a duplicate key if Validate runs twice on
            // bad input.
            Errors = Errors ?? new System.Collections.Generic.Dictionary<string, string>();
            if (Id <= 0)
            {
                 Errors.Add(nameof(Id), "Organization to update must be specified");
            }
            // A whitespace-only name passes; Comment is not checked.
            if (string.IsNullOrEmpty(Name))
            {
                 Errors.Add(nameof(Name), "Cannot be empty");
            }
            return !Errors.Any();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
