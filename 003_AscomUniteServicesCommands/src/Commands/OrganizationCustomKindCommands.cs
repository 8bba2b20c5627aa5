/*
 * Holds three commands for custom organization kinds: add by name, update by id, timestamp and
 * name, and delete by id. Update inherits Name and the name checks from add, and appends its own
 * checks to the same Errors dictionary.
 */
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class OrganizationCustomKindAddCommand : Command
    {
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Returns Name itself, which is null when no name was set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        public override bool Validate()
        {
            Errors = Errors ?? new System.Collections.Generic.Dictionary<string, string>();

            if (string.IsNullOrEmpty(Name))
            {
                 Errors.Add(nameof(Name), "Name must be specified");
            }
            // A null Name skips this test through ?.; an empty name and a name over 40 characters
            // cannot occur together, so the shared Name key is added at most once.
            if(Name?.Length > 40)
            {
                 Errors.Add(nameof(Name), "Name must not be longer than 40 characters");
            }
            return !Errors.Any();
        }
    }

    [DataContract]
    public class OrganizationCustomKindUpdateCommand : OrganizationCustomKindAddCommand
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public override bool Validate()
        {
            // The base result is not used because the final Any over the shared dictionary already
            // counts the name errors.
            base.Validate();

            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "Organization custom type id must be specified");
            }
            // Null and zero-length timestamps are both rejected.
            if (Timestamp == null || Timestamp.Length == 0)
            {
                Errors.Add(nameof(Timestamp), "Timestamp must be specified");
            }

            return !Errors.Any();
        }
    }

    [DataContract]
    public class OrganizationCustomKindDeleteCommand : Command
    {
        public OrganizationCustomKindDeleteCommand(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Gets or sets the identifier of the organization custom type to delete.
        /// </summary>
        /// <value>
        /// The organization custom type identifier.
        /// </value>
        [DataMember]
        public int Id { get; set; }

        public override string ToString()
        {
            // Gives the id as decimal text, for example "12".
            return Id.ToString();
        }

        public override bool Validate()
        {
            Errors = Errors ?? new System.Collections.Generic.Dictionary<string, string>();

            if (Id <= 0)
            {
                 Errors.Add(nameof(Id), "Organization custom type id must be specified");
            }
            return !Errors.Any();
        }
    }
}
