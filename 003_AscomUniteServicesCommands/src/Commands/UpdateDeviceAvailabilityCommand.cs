/*
 * Carries a device's number address, category service, IP address, module kind, CSIQueueName and
 * availability value for an availability update. Validate accepts every instance, so the Required
 * attributes take effect only where DataAnnotations validation is run on the object.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class UpdateDeviceAvailabilityCommand : Command
    {
        public UpdateDeviceAvailabilityCommand(string numberAddress, string categoryService,
            string ipAddress, ModuleTypeDataContract moduleKind,
            string csiQueueName, int availabilityInfo)
        {
            NumberAddress = numberAddress;
            CategoryService = categoryService;
            IpAddress = ipAddress;
            ModuleKind = moduleKind;
            CSIQueueName = csiQueueName;
            AvailabilityInfo = availabilityInfo;
        }

        [DataMember]
        [Required]
        public string CategoryService { get; set; }

        [DataMember]
        [Required]
        public string IpAddress { get; set; }

        [DataMember]
        [Required]
        public string NumberAddress { get; set; }

        [DataMember]
        public ModuleTypeDataContract ModuleKind { get; set; }

        [DataMember]
        [Required]
        public string CSIQueueName { get; set; }

        /// <summary>
        /// Required on an int is always met because a value type can never be null, so 0 passes.
        /// </summary>
        [DataMember]
        [Required]
        public int AvailabilityInfo { get; set; }

        public override string ToString()
            => GetType().Name;

        public override bool Validate()
            => true; // no validation code needed
    }
}
