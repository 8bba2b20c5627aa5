/*
 * Maps a ModuleApi model to a ModuleApiDataContract and back, with one list of API versions per
 * area such as assignment, connection, event or user. Convert builds a new contract. For every
 * area whose model list has entries, it fills a fresh collection with each version's own
 * conversion and keeps the element order. Populate goes the other way: it turns each contract
 * version into a new ApiVersion, fills it with that version's own Populate and appends it to the
 * model list of the same name. Both methods cover the same 22 areas, so an area added to one needs
 * the same handling in the other.
 */
namespace Ascom.Unite.Services.Data.Converters
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using Ascom.Unite.Services.Data.Models;
    using Ascom.Unite.Services.DataContracts;

    /// <summary>
    /// Internal, so these conversions can be called only from inside this assembly, unlike
    /// ModuleFaultConverter, which is public.
    /// </summary>
    internal static class ModuleApiConverter
    {
        /// <summary>
        /// Reads the 22 model lists and returns a new contract. Every model list must be non-null,
        /// because Any() throws ArgumentNullException on a null source, and the call then fails
        /// without returning a contract.
        /// </summary>
        public static ModuleApiDataContract Convert(this ModuleApi moduleApi)
        {
            // Keeps whatever the contract's constructor sets; the blocks below assign a collection
            // only for areas that have at least one entry.
            var dataContract = new ModuleApiDataContract();

            // An empty model list leaves Assignment as the constructor set it instead of assigning
            // an empty collection; if that value is null, Populate later reads it back as empty,
            // so a round trip keeps the area empty.
            if (moduleApi.Assignment.Any())
            {
                // A new collection is made on each call, so the contract never shares a list
                // object with the model.
                dataContract.Assignment = new Collection<ApiVersionDataContract>();

                // Entries keep the model list's enumeration order; a model with three assignment
                // versions gives a contract with three converted versions in the same order.
                foreach (var apiVersion in moduleApi.Assignment)
                {
                    // No entry is skipped or merged; two equal versions in the model give two
                    // entries in the contract.
                    dataContract.Assignment.Add(apiVersion.Convert());
                }
            }

            // The same pattern repeats for each remaining area: each block reads one model list
            // and writes only the contract property of the same name, so the blocks do not depend
            // on each other.
            if (moduleApi.BroadcastMessagingGroup.Any())
            {
                dataContract.BroadcastMessagingGroup = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.BroadcastMessagingGroup)
                {
                    dataContract.BroadcastMessagingGroup.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.Connection.Any())
            {
                dataContract.Connection = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.Connection)
                {
                    dataContract.Connection.Add(apiVersion.Convert());
                }
            }

            // Event and EventElement are separate areas with separate lists; an entry is copied
            // only into the property that matches its own list.
            if (moduleApi.Event.Any())
            {
                dataContract.Event = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.Event)
                {
                    dataContract.Event.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.EventElement.Any())
            {
                dataContract.EventElement = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.EventElement)
                {
                    dataContract.EventElement.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.Integration.Any())
            {
                dataContract.Integration = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.Integration)
                {
                    dataContract.Integration.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.IntegrationEngine.Any())
            {
                dataContract.IntegrationEngine = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.IntegrationEngine)
                {
                    dataContract.IntegrationEngine.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.Interface.Any())
            {
                dataContract.Interface = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.Interface)
                {
                    dataContract.Interface.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.IpDect.Any())
            {
                dataContract.IpDect = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.IpDect)
                {
                    dataContract.IpDect.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.Licensing.Any())
            {
                dataContract.Licensing = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.Licensing)
                {
                    dataContract.Licensing.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.Location.Any())
            {
                dataContract.Location = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.Location)
                {
                    dataContract.Location.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.MulticastMessagingGroup.Any())
            {
                dataContract.MulticastMessagingGroup = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.MulticastMessagingGroup)
                {
                    dataContract.MulticastMessagingGroup.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.NumberPlan.Any())
            {
                dataContract.NumberPlan = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.NumberPlan)
                {
                    dataContract.NumberPlan.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.RoomConfiguration.Any())
            {
                dataContract.RoomConfiguration = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.RoomConfiguration)
                {
                    dataContract.RoomConfiguration.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.SequentialMessagingGroup.Any())
            {
                dataContract.SequentialMessagingGroup = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.SequentialMessagingGroup)
                {
                    dataContract.SequentialMessagingGroup.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.Synchronization.Any())
            {
                dataContract.Synchronization = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.Synchronization)
                {
                    dataContract.Synchronization.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.Translation.Any())
            {
                dataContract.Translation = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.Translation)
                {
                    dataContract.Translation.Add(apiVersion.Convert());
                }
            }

            // LocationMap and the areas after it follow the same empty-check rule as the earlier
            // ones.
            if (moduleApi.LocationMap.Any())
            {
                dataContract.LocationMap = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.LocationMap)
                {
                    dataContract.LocationMap.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.ServiceTask.Any())
            {
                dataContract.ServiceTask = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.ServiceTask)
                {
                    dataContract.ServiceTask.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.User.Any())
            {
                dataContract.User = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.User)
                {
                    dataContract.User.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.SourceTopology.Any())
            {
                dataContract.SourceTopology = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.SourceTopology)
                {
                    dataContract.SourceTopology.Add(apiVersion.Convert());
                }
            }

            if (moduleApi.RtlsUser.Any())
            {
                dataContract.RtlsUser = new Collection<ApiVersionDataContract>();

                foreach (var apiVersion in moduleApi.RtlsUser)
                {
                    dataContract.RtlsUser.Add(apiVersion.Convert());
                }
            }

            // A model whose 22 lists are all empty gives a contract in which no area property has
            // been assigned.
            return dataContract;
        }

        /// <summary>
        /// Copies contract areas into the model by appending and never clears anything. Entries
        /// already in a target list stay, so populating the same target twice from one contract
        /// adds each version twice. The target lists must already exist, because Add is called on
        /// them directly; the source collections may be null.
        /// </summary>
        public static void Populate(this ModuleApi target, ModuleApiDataContract source)
        {
            // A null contract collection is read as an empty sequence, so an area missing from the
            // contract leaves the matching model list as it was.
            foreach (var apiVersionDataContract in source.Assignment ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                // A fresh ApiVersion for each entry, so no contract object is stored in the model.
                var apiVersion = new ApiVersion();
                // The version is filled before it is added; if this call throws, this version is
                // not added, but the versions and areas copied before it stay in the target.
                apiVersion.Populate(apiVersionDataContract);
                // Contract order is kept: contract entries A and B become the last two model
                // entries, in that order, after any entries already there.
                target.Assignment.Add(apiVersion);
            }

            // Each following loop repeats this step for one more area, reading and writing only
            // the pair of the same name.
            foreach (var apiVersionDataContract in source.BroadcastMessagingGroup ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.BroadcastMessagingGroup.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.Connection ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.Connection.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.Event ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.Event.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.EventElement ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.EventElement.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.Integration ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.Integration.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.IntegrationEngine ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.IntegrationEngine.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.Interface ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.Interface.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.IpDect ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.IpDect.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.Licensing ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.Licensing.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.Location ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.Location.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.MulticastMessagingGroup ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.MulticastMessagingGroup.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.NumberPlan ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.NumberPlan.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.RoomConfiguration ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.RoomConfiguration.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.SequentialMessagingGroup ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.SequentialMessagingGroup.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.Synchronization ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.Synchronization.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.Translation ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.Translation.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.LocationMap ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.LocationMap.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.ServiceTask ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.ServiceTask.Add(apiVersion);
            }

            foreach (var apiVersionDataContract in source.User ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.User.Add(apiVersion);
            }

            // RtlsUser is handled before SourceTopology here, the reverse of Convert; the two
            // loops write different lists, so the order does not change the result.
            foreach (var apiVersionDataContract in source.RtlsUser ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.RtlsUser.Add(apiVersion);
            }

            // Last area; after it, each target list holds its earlier entries plus one new version
            // per contract entry.
            foreach (var apiVersionDataContract in source.SourceTopology ?? Enumerable.Empty<ApiVersionDataContract>())
            {
                var apiVersion = new ApiVersion();
                apiVersion.Populate(apiVersionDataContract);
                target.SourceTopology.Add(apiVersion);
            }
        }
    }
}
