/*
 * Message template, identified by a Guid rather than an int.
 */
namespace Ascom.Unite.Services.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class MessageTemplateDataContract
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
