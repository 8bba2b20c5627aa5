namespace Ascom.Unite.Services.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// A value that may have been sent. A null wrapper means the field was not sent; a wrapper
    /// holding null means it was sent empty.
    /// </summary>
    [DataContract]
    public class Potential<T>
    {
        [DataMember]
        public T Value { get; set; }
    }
}
