/*
 * Identifies a category to delete, and Validate adds an error only when Id is exactly zero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteCategoryCommand : Command
    {
        public DeleteCategoryCommand(int id)
        {
            Id = id;
        }

        [DataMember]
        public int Id { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            // A negative Id such as -1 passes this check.
            if (Id == 0)
            {
                Errors.Add(nameof(Id), "Not a valid category");
            }

            return Errors.Any() == false;
        }
    }
}
