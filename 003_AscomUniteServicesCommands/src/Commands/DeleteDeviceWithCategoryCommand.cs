/*
 * Describes a request to delete a device type with category by its numeric id. Validate rebuilds
 * Errors and accepts only positive ids, so the default of 0 left by the parameterless constructor
 * fails.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;



namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class DeleteDeviceWithCategoryCommand : Command
    {
        [DataMember]
        public int Id { get; set; }

        public DeleteDeviceWithCategoryCommand()
        { }

        public DeleteDeviceWithCategoryCommand(int id)
        {
            Id = id;
        }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "DeviceTypeWithCategory to delete must be specified");
            }

            return !Errors.Any();
        }
    }
}
