/*
 * Builds the service IpDect capability contract from the module IpDect contract, field for field.
 */
namespace Ascom.Unite.Modules.Services.Converters
{
    using Ascom.Unite.Modules.Services.DataContracts;
    using Ascom.Unite.Services.DataContracts;

    public static class IpDectConverter
    {
        public static IpDectCapabilityDataContract Convert(this IpDectDataContract source)
        {
            // PbxProtocol is cast by its underlying numeric value, so both enums must number their
            // members alike. Relation goes through RelationConverter only when it is present. A
            // null source throws NullReferenceException.
            return new IpDectCapabilityDataContract()
                {
                    Broadcast = source.Broadcast,
                    Multicast = source.Multicast,
                    PbxProtocol = (PbxProtocolKindDataContract)source.PbxProtocol,
                    Primary = source.Primary,
                    Relation = source.Relation != null ? source.Relation.Convert() : null,
                    SecondaryIpAddress = source.SecondaryIpAddress
                };
        }
    }
}
