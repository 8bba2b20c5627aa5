/*
 * Builds the service-side module API contract from the module-side one by converting every API
 * version sequence it holds, item by item, through the module-to-service overload of
 * ApiVersionConverter. The conversion is eager and keeps no state, and each sequence is handled on
 * its own, so a null or empty sequence in one member has no effect on the others. The result is a
 * new object with new arrays, and there is no reverse mapping here.
 */
using Ascom.Unite.Services.DataContracts;
using System.Linq;

namespace Ascom.Unite.Modules.Services.Converters
{
    /// <summary>
    /// The module api converter.
    /// </summary>
    public static class ModuleApiConverter
    {
        /// <summary>
        /// The unqualified return type resolves to the service contract through the using
        /// directive. The qualified DataContracts parameter resolves to the module contract through
        /// the enclosing namespace. Each item lambda passes a module-side item, so it binds to the
        /// module-to-service overload, which also converts limitation and operations. A null source
        /// throws when its first member is read.
        /// </summary>
        public static ModuleApiDataContract Convert(this DataContracts.ModuleApiDataContract source)
        {
            // Every member follows the same rule: a null sequence stays null and is not turned
            // into an empty array. Otherwise, ToArray enumerates it at once into a new array of
            // the same length and order, so for example two version items become two converted
            // items. A null item inside a sequence throws when its version is read. A new sequence
            // member must be added here with the same null check, or it will be left null on the
            // service side.
            return new ModuleApiDataContract
            {
                Assignment = 
                    source.Assignment != null 
                    ? source.Assignment.Select(item => ApiVersionConverter.Convert(item)).ToArray() 
                    : null,
                BroadcastMessagingGroup = 
                    source.BroadcastMessagingGroup != null 
                    ? source.BroadcastMessagingGroup.Select(item => ApiVersionConverter.Convert(item)).ToArray() 
                    : null,
                Connection = 
                    source.Connection != null 
                    ? source.Connection.Select(item => ApiVersionConverter.Convert(item)).ToArray() 
                    : null,
                Event =
                    source.Event != null 
                    ? source.Event.Select(item => ApiVersionConverter.Convert(item)).ToArray() 
                    : null,
                EventElement =
                    source.EventElement != null 
                    ? source.EventElement.Select(item => ApiVersionConverter.Convert(item)).ToArray() 
                    : null,
                Integration =
                    source.Integration != null
                    ? source.Integration.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                Interface =
                    source.Interface != null
                    ? source.Interface.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                IpDect =
                    source.IpDect != null 
                    ? source.IpDect.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                Licensing =
                    source.Licensing != null
                    ? source.Licensing.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                Location =
                    source.Location != null 
                    ? source.Location.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                MulticastMessagingGroup =
                    source.MulticastMessagingGroup != null 
                    ? source.MulticastMessagingGroup.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                RoomConfiguration =
                    source.RoomConfiguration != null
                    ? source.RoomConfiguration.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                SequentialMessagingGroup =
                    source.SequentialMessagingGroup != null 
                    ? source.SequentialMessagingGroup.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                Synchronization =
                    source.Synchronization != null 
                    ? source.Synchronization.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                User =
                    source.User != null
                    ? source.User.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                SourceTopology =
                    source.SourceTopology != null
                    ? source.SourceTopology.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                RtlsUser =
                    source.RtlsUser != null
                    ? source.RtlsUser.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                IntegrationEngine =
                    source.IntegrationEngine != null
                    ? source.IntegrationEngine.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                Translation =
                    source.Translation != null
                    ? source.Translation.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                LocationMap =
                    source.LocationMap != null
                    ? source.LocationMap.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                ServiceTask =
                    source.ServiceTask != null
                    ? source.ServiceTask.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null,
                NumberPlan =
                    source.NumberPlan != null
                    ? source.NumberPlan.Select(item => ApiVersionConverter.Convert(item)).ToArray()
                    : null
            };
        }
    }
}
