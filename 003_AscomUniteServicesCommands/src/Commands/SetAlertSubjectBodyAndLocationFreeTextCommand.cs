/*
 * Replaces an alert's subject, body and free-text location for the inherited alert Id. It declares
 * no validation of its own, and ToString prints all three texts in full.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class SetAlertSubjectBodyAndLocationFreeTextCommand : SendDeleteAlertCommand
    {
        [DataMember]
        public string Subject { get; set; }

        [DataMember]
        public string Body { get; set; }

        [DataMember]
        public string LocationFreeText { get; set; }

        public override string ToString()
        {
            return $"SetAlertSubjectBodyAndLocationFreeTextCommand id: {Id}, Subject: {Subject}, Body: {Body}, LocationFreeText: {LocationFreeText}";
        }
    }
}
