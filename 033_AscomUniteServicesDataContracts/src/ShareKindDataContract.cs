/*
 * WCF enum with two members. EnumMember has no Value set, so each member serializes by its name,
 * and renaming a member changes the serialized value.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum ShareKindDataContract
    {
        [EnumMember]
        NotSharedIfAllSharedObserveSync,

        [EnumMember]
        SharedIfAllSharedObserveSynq,
    }
}
