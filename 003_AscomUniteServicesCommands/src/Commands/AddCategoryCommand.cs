using System.Collections.Generic;
using Ascom.Unite.Services.Commands.DataContracts;
using System.Linq;
using System.Runtime.Serialization;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class AddCategoryCommand : Command
    {
        public AddCategoryCommand(string ip, string service, string serviceExtension, string name, int moduleId,
            bool broadcast = false, bool multicast = false)
        {
            Ip = ip;
            Service = service;
            ServiceExtension = serviceExtension;
            Name = name;
            ModuleId = moduleId;
            Broadcast = broadcast;
            Multicast = multicast;
        }

        [DataMember]
        public string Ip { get; set; }

        [DataMember]
        public string Service { get; set; }

        [DataMember]
        public string ServiceExtension { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Broadcast { get; set; }

        [DataMember]
        public bool Multicast { get; set; }

        [DataMember]
        public bool IsComposite { get; set; }

        [DataMember]
        public IEnumerable<CategoryCompositePartContract> CompositeParts { get; set; }

        [DataMember]
        public int ModuleId { get; set; }

        public override bool Validate()
        {
            Errors = new Dictionary<string, string>();

            if (IsComposite)
            {
                if (Ip != "0.0.0.0")
                {
                    Errors.Add(nameof(Ip), "Ip should be 0.0.0.0 for composite categories");
                }

                foreach (var composite in CompositeParts)
                {
                    if (composite.Ip.IsIPv4() == false)
                    {
                        // Indexer assignment is used instead of Add, so several bad parts collapse
                        // into one CompositeParts entry rather than throwing on a repeated key;
                        // three bad parts still give one error.
                        Errors[nameof(CompositeParts)] = "Invalid IP address found";
                    }
                }
            }
            else if (Ip.IsIPv4() == false)
            {
                Errors.Add(nameof(Ip), "Not a valid IP address");
            }

            // Only zero counts as missing here, so a negative ModuleId passes this check.
            if (ModuleId == 0)
            {
                Errors.Add(nameof(ModuleId), "Not a valid module");
            }
            
            return Errors.Any() == false;
        }
    }
}
