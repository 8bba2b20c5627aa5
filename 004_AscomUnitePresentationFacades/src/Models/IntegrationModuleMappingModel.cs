/*
 * Presentation model linking an integration kind to a module kind under a Guid id, with each
 * setter calling OnPropertyChanged on every assignment.
 */
using System;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class IntegrationModuleMappingModel : NotificationModel
    {
        private Guid id;
        public Guid Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        private IntegrationKindModel integrationKind;
        public IntegrationKindModel IntegrationKind
        {
            get { return this.integrationKind; }
            set
            {
                this.integrationKind = value;
                this.OnPropertyChanged(() => this.IntegrationKind);
            }
        }

        private ModuleKind moduleKind;
        public ModuleKind ModuleKind
        {
            get { return this.moduleKind; }
            set
            {
                this.moduleKind = value;
                this.OnPropertyChanged(() => this.ModuleKind);
            }
        }

        public override string ToString()
        {
            // Renders as "<integration kind> <-> <module kind>" using each value's own ToString; a
            // null IntegrationKind leaves its side blank, since interpolation formats null as an
            // empty string.
            return $"{this.IntegrationKind} <-> {this.ModuleKind}";
        }
    }
}
