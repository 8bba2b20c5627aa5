using Ascom.Unite.Modules.Services.DataContracts;
using Ascom.Unite.Services.DataContracts;

namespace Ascom.Unite.Modules.Services.Converters
{
    /// <summary>
    /// The sequential messaging group head converter.
    /// </summary>
    public static class SequentialMessagingGroupHeadConverter
    {
        /// <summary>
        /// Converts the specified messaging group.
        /// </summary>
        /// <param name="messagingGroup">The messaging group.</param>
        /// <returns>The sequential messaging group head.</returns>
        public static SequentialMessagingGroupHeadDataContract ConvertToSequential(this MessagingGroupDataContract messagingGroup)
        {
            // The module's group id becomes the head id and the group name becomes the
            // description; the call id is copied without any prefix.
            return new SequentialMessagingGroupHeadDataContract
            {
                Id = messagingGroup.ModuleMessagingGroupId,
                CallId = messagingGroup.CallId,
                Description = messagingGroup.Name,
                PermitDiversion = messagingGroup.PermitDiversion
            };
        }

        /// <summary>
        /// Converts the specified messaging group head to synchronize messaging group head.
        /// </summary>
        /// <param name="messagingGroup">The messaging group head.</param>
        /// <returns>The sync messaging group head.</returns>
        public static SyncSequentialMessagingGroupDataContract ConvertSync(this SequentialMessagingGroupHeadDataContract messagingGroup)
        {
            // Maps every head field one to one, so this and the reverse conversion below
            // round-trip without loss.
            return new SyncSequentialMessagingGroupDataContract
            {
                ModuleMessagingGroupId = messagingGroup.Id,
                Description = messagingGroup.Description,
                CallId = messagingGroup.CallId,
                PermitDiversion = messagingGroup.PermitDiversion
            };
        }

        /// <summary>
        /// Converts the specified sync messaging group head to messaging group head.
        /// </summary>
        /// <param name="messagingGroup">The messaging group head.</param>
        /// <returns>The messaging group head.</returns>
        public static SequentialMessagingGroupHeadDataContract ConvertSync(this SyncSequentialMessagingGroupDataContract messagingGroup)
        {
            // Must list the same four fields as the forward conversion; a field added to one
            // direction but not the other would be dropped during synchronisation.
            return new SequentialMessagingGroupHeadDataContract
            {
                Id = messagingGroup.ModuleMessagingGroupId,
                Description = messagingGroup.Description,
                CallId = messagingGroup.CallId,
                PermitDiversion = messagingGroup.PermitDiversion
            };
        }

        /// <summary>
        /// Populates the sync messaging group with source information.
        /// </summary>
        /// <param name="target">The target synchronize messaging group.</param>
        /// <param name="source">The source messaging group.</param>
        public static void Populate(this SyncSequentialMessagingGroupDataContract target, SequentialMessagingGroupHeadDataContract source)
        {
            // Updates the existing sync record in place rather than creating a new one, so all
            // four fields must be kept in step with the conversions above.
            target.ModuleMessagingGroupId = source.Id;
            target.Description = source.Description;
            target.CallId = source.CallId;
            target.PermitDiversion = source.PermitDiversion;
        }
    }
}
