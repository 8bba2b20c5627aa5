namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The type of role specified for a particular doctor.
    /// </summary>
    /// <remarks>
    /// <para>The CAP/Patientinformation V1 and V2 only specifies one type which is exclusively "attending".</para>
    /// <para>Something else might also have existed but it remains unclear.</para>
    /// </remarks>
    [DataContract]
    public enum PatientInformationDoctorTypeEnumDataContract
    {
        /// <summary>
        /// <para>The doctor is responsible for providing care and treatment, and directly supervising other doctors and professionals, including junior doctors, nurses and midwives.</para>
        /// <para>Any consulting team should liaise with the attending, rather than directly with the junior doctors.</para>
        /// <para>This doctor is known as an attending physician in the United States, a resident physician in Canada, consultant in the United Kingdom.</para>.
        /// </summary>
        [EnumMember]
        Attending
    }
}
