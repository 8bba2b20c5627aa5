/*
 * Describes an update of one location's name, short description, comment and external identifier,
 * with a Timestamp alongside. Validate starts a new Errors map and requires a positive Id and a
 * non-empty Name, and it can report both at once. ToString returns only the type name.
 */
using Newtonsoft.Json;
using System.Linq;
using System.Runtime.Serialization;
namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateLocationCommand : Command
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ShortDescription { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string ExternalIdentifier { get; set; }



        public override bool Validate()
        {
            this.Errors = new System.Collections.Generic.Dictionary<string, string>();

            if (this.Id <= 0)
            {
                this.Errors.Add("Id", "Location to update must be specified");
            }

            // A name made only of spaces passes, since IsNullOrEmpty is used here.
            if (string.IsNullOrEmpty(this.Name))
            {
                this.Errors.Add("Name", "Cannot be empty");
            }

            return !this.Errors.Any();
        }



        public override string ToString() => GetType().Name;
    }
}
