/*
 * Carries a predefined message (label, title, body and target organizations) and validates it.
 * Label is required, and at least one of Title or Message must be non-empty. Validate replaces
 * Errors on each call, which UpdateUniteMessagePredefinedCommand depends on by calling it first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddUniteMessagePredefinedCommand : Command
    {
        public AddUniteMessagePredefinedCommand(string label, string title, string message, ICollection<int> organizationIds)
        {
            Label = label;
            Title = title;
            Message = message;
            OrganizationIds = organizationIds;
        }

        [DataMember]
        public string Label { get; set; }
        
        [DataMember]
        public string Title { get; set; }
        
        [DataMember]
        public string Message { get; set; }
        
        [DataMember]
        public ICollection<int> OrganizationIds {get; set;}


        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();
            
            if (string.IsNullOrEmpty(Label))
            {
                Errors.Add(nameof(Label), "Not a valid label");
            }

            // When both are empty, each key gets its own entry so either field can show the
            // message. A title alone, such as "Fire drill" with no body, passes. OrganizationIds
            // is not checked.
            if(string.IsNullOrEmpty(Title) && string.IsNullOrEmpty(Message))
            {
                Errors.Add(nameof(Title), "Both Title and Message can not be empty");
                Errors.Add(nameof(Message), "Both Message and Title can not be empty");
            }
            return !Errors.Any();
        }

    }
}
