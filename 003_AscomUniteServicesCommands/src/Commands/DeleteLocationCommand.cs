/*
 * Describes a request to delete one location by id. Validate starts a new Errors map and rejects
 * any id of zero or below. ToString returns just the type name, so logged text carries no id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;



namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteLocationCommand : Command
    {
        public DeleteLocationCommand(int id)
        {
            this.Id = id;
        }

        [DataMember]
        public int Id { get; set; }

        public override bool Validate()
        {
            this.Errors = new System.Collections.Generic.Dictionary<string, string>();

            if (this.Id <= 0)
            {
                this.Errors.Add("Id", "Location to delete must be specified");
            }

            return !this.Errors.Any();
        }

        public override string ToString() => GetType().Name;
    }
}
