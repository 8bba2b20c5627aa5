/*
 * Describes an update to an existing device type with category, adding an Id and a Timestamp to
 * the add command's members. Validate reuses the base checks and then requires a positive Id.
 */
using System.Runtime.Serialization;
using System.Linq;
using System.Collections.Generic;



namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateDeviceTypeWithCategoryCommand : AddDeviceTypeWithCategoryCommand
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public byte[] Timestamp { get; set; }

        public UpdateDeviceTypeWithCategoryCommand()
        { }

        /// <summary>
        /// This overload leaves Id at 0, which Validate rejects unless Id is set afterwards.
        /// </summary>
        public UpdateDeviceTypeWithCategoryCommand(string name, System.Guid deviceType, int category, bool isShared)
           : base(name, deviceType, category, isShared)
        { }

        public UpdateDeviceTypeWithCategoryCommand(int id, string name, System.Guid deviceType, int category, bool isShared)
           : base(name, deviceType, category, isShared)
        {
            Id = id;
        }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            // The base call creates its own new Errors map, so the Id check must come after it or
            // its error would be discarded.
            base.Validate();

            if (Id <= 0)
            {
                Errors.Add(nameof(Id), "DeviceTypeWithCategory to update must be specified");
            }

            return !Errors.Any();
        }
    }
}
