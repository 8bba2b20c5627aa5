/*
 * Describes a request to move a location under a new parent. Validate requires a positive Id and
 * allows ParentId to be null, but a given parent must be positive: a ParentId of 0 fails, while
 * null passes.
 */
using System.Linq;
using System.Runtime.Serialization;



namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class MoveLocationCommand : Command
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        [DataMember]
        public int? ParentId { get; set; }



        public override string ToString() => GetType().Name;



        public override bool Validate()
        {
            this.Errors = new System.Collections.Generic.Dictionary<string, string>();

            if (this.Id <= 0)
            {
                this.Errors.Add("Id", "Location to move must be specified");
            }

            if (this.ParentId.HasValue && this.ParentId <= 0)
            {
                this.Errors.Add("ParentId", "New parent location id is invalid");
            }

            return !this.Errors.Any();
        }
    }
}
