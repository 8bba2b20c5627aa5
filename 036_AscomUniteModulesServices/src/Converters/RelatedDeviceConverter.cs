/*
 * Moves related devices between the module model and the service model. One Convert nests the
 * module location id in a new SourceLocation and turns the module id into SourceId; the other
 * Convert unpacks them again. Populate refreshes an existing service record from module data and
 * attaches the owning module, and Compare tells whether both sides still agree on id and
 * description.
 */
using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
    /// <summary>
    /// Converters between <see cref="RelatedDeviceModuleDataContract"/> and <see cref="RelatedDeviceDataContract"/>
    /// </summary>
    public static class RelatedDeviceConverter
    {
        public static RelatedDeviceDataContract Convert(this RelatedDeviceModuleDataContract relatedDeviceDataContract)
        {
            if (relatedDeviceDataContract == null)
            {
                throw new System.ArgumentNullException(nameof(relatedDeviceDataContract));
            }

            return new RelatedDeviceDataContract
            {
                Description = relatedDeviceDataContract.Description,
                SourceLocation = new SourceLocationDataContract
                {
                    SourceId = relatedDeviceDataContract.LocId,
                },
                SourceId = relatedDeviceDataContract.Id,
            };
        }

        public static RelatedDeviceModuleDataContract Convert(this RelatedDeviceDataContract relatedDevice)
        {
            if (relatedDevice == null)
            {
                throw new System.ArgumentNullException(nameof(relatedDevice));
            }

            // Reading SourceLocation.SourceId throws NullReferenceException when the service
            // device has no SourceLocation.
            return new RelatedDeviceModuleDataContract
            {
                Description = relatedDevice.Description,
                LocId = relatedDevice.SourceLocation.SourceId,
                Id = relatedDevice.SourceId,
            };
        }

        /// <summary>
        /// Overwrites description and location and sets the owning module, but keeps the target's
        /// SourceId; a fresh SourceLocation object replaces the old one instead of being updated.
        /// </summary>
        public static void Populate(this RelatedDeviceDataContract target, RelatedDeviceModuleDataContract source, ModuleDataContract module)
        {
            target.Description = source.Description;
            target.SourceLocation = new SourceLocationDataContract { SourceId = source.LocId };
            target.Module = module;
        }

        public static bool Compare(this RelatedDeviceModuleDataContract moduleRelatedDevice, RelatedDeviceDataContract serviceRelatedDevice)
        {
            // Location is not compared: devices with equal id and description but different
            // location ids count as matching. Neither argument is null-checked.
            return serviceRelatedDevice.SourceId == moduleRelatedDevice.Id &&
                   serviceRelatedDevice.Description == moduleRelatedDevice.Description;
        }
    }
}
