/*
 * Maps an IpDectCapability model to its data contract and back by copying each field one to one.
 * PbxProtocol is cast between the model's int and the contract's enum. The nested Relation is
 * handed to RelationConverter in both directions.
 */
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.Data.Models;

namespace Ascom.Unite.Services.Data.Converters
{
    internal static class IpDectCapabilityConverter
    {
        public static IpDectCapabilityDataContract Convert(this IpDectCapability source)
        {
            return new IpDectCapabilityDataContract
            {
                Broadcast = source.Broadcast,
                Multicast = source.Multicast,
                PbxProtocol = (PbxProtocolKindDataContract)source.PbxProtocol,
                Primary = source.Primary,
                Relation = source.Relation != null ? RelationConverter.Convert(source.Relation) : null,
                SecondaryIpAddress = source.SecondaryIpAddress
            };
        }

        public static void Populate(this IpDectCapability target, IpDectCapabilityDataContract source)
        {
            target.Broadcast = source.Broadcast;
            target.Multicast = source.Multicast;
            target.PbxProtocol = (int) source.PbxProtocol;
            target.Primary = source.Primary;
            target.SecondaryIpAddress = source.SecondaryIpAddress;

            // When the contract carries no Relation, the target's existing Relation is left as it
            // is rather than cleared; otherwise a new Relation replaces it and is then filled from
            // the contract.
            if (source.Relation != null)
            {
                target.Relation = new Relation();
                RelationConverter.Populate(target.Relation, source.Relation);
            }
        }
    }
}
