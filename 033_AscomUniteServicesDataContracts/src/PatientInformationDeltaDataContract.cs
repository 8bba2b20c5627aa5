/*
 * Adds no members to PatientDemographicsDeltaDataContract; it is the same data under its own
 * contract type.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PatientInformationDeltaDataContract : PatientDemographicsDeltaDataContract
    {
    }
}
