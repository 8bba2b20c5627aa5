using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    /// <summary>
    /// Request to convert one organization by id.
    /// </summary>
    [DataContract]
    public class ConvertOrganizationCommand : Command
    {
        public ConvertOrganizationCommand(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Gets or sets the identifier of the organization to convert.
        /// </summary>
        /// <value>
        /// The organization unit identifier.
        /// </value>
        [DataMember]
        public int Id { get; set; }

        public override bool Validate()
        {
            // Keeps earlier errors, so a second failing call throws on the duplicate key.
            Errors = Errors ?? new System.Collections.Generic.Dictionary<string, string>();
            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "Organization to convert must be specified");
            }
            return !Errors.Any();
        }

        public override string ToString()
        {
            return GetType().Name;
        }
    }
}
