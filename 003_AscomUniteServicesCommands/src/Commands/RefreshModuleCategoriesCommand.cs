/*
 * Requests a refresh of a module's categories, and Validate rejects only ModuleId 0, so negative
 * values pass.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Ascom.Unite.Services.Commands.Commands
{
    [DataContract]
    public class RefreshModuleCategoriesCommand : Command
    {
        public RefreshModuleCategoriesCommand(int moduleId)
        {
            ModuleId = moduleId;
        }

        [DataMember]
        public int ModuleId { get; set; }

        public override bool Validate()
        {
            // Errors is rebuilt on each call, so earlier results never carry over.
            Errors = new Dictionary<string, string>();
            if (ModuleId == 0)
            {
                Errors.Add(nameof(ModuleId), "Not a valid module");
            }

            return Errors.Any() == false;
        }
    }
}
