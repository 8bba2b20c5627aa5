/*
 * Starts a rounding timer either from a template or from a trigger, and Validate insists on
 * exactly one of the two. Each constructor sets only its own identifier, so a command built either
 * way passes unless the other identifier is also set later. PatientId, OrganizationId and
 * LocationIds are carried without checks.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class StartRoundingTimerCommand : Command
    {
        public StartRoundingTimerCommand(int templateId)
        {
            TemplateId = templateId;
        }

        public StartRoundingTimerCommand(string triggerId)
        {
            TriggerId = triggerId;
        }
        
        [DataMember]
        public int TemplateId { get; set; }

        [DataMember]
        public string TriggerId { get; set; }

        [DataMember]
        public string PatientId { get; set; }

        [DataMember]
        public int? OrganizationId { get; set; }

        [DataMember]
        public IEnumerable<int> LocationIds { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            // A TemplateId counts as given only above zero and a TriggerId only when non-empty, so
            // new StartRoundingTimerCommand(0) fails the second check. Both checks share one key
            // but can never both fire.
            if (TemplateId > 0 && !string.IsNullOrEmpty(TriggerId))
            {
                Errors.Add("TemplateId&Trigger", "Canot specify both trigger id and timer id");
            }
            
            if (TemplateId <= 0 && string.IsNullOrEmpty(TriggerId))
            {
                Errors.Add("TemplateId&Trigger", "Must specify either trigger id or timer id");
            }

            return !Errors.Any();
        }

        public override string ToString() => GetType().Name;
    }
}
