/*
 * Holds one organization-scope entry for binding. It has three independent flags (All, Self and
 * Explicit), the underlying OrganizationScopeModel and a sequence of OrganizationSelectModel
 * items. Each setter stores its value and raises Prism's property-changed notification without
 * comparing it to the old value. Nothing here keeps the three flags mutually exclusive.
 */
using System.Collections.Generic;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.Models
{
    public class OrganizationScopeUiModel : BindableBase
    {
        private bool all;
        private bool self;
        private bool @explicit;

        private OrganizationScopeModel organizationScope;

        private IEnumerable<OrganizationSelectModel> organizations;

        public bool All
        {
            get => all;
            set
            {
                all = value;
                OnPropertyChanged(() => All);
            }
        }

        public bool Self
        {
            get => self;
            set
            {
                self = value;
                OnPropertyChanged(() => Self);
            }
        }

        public bool Explicit
        {
            get => @explicit;
            set
            {
                @explicit = value;
                OnPropertyChanged(() => Explicit);
            }
        }

        public IEnumerable<OrganizationSelectModel> Organizations
        {
            get => organizations;
            set
            {
                // Only assigning a new sequence is reported. Changes inside the sequence raise
                // nothing on this object.
                organizations = value;
                OnPropertyChanged(() => Organizations);
            }
        }

        public OrganizationScopeModel OrganizationScope
        {
            get => organizationScope;
            set
            {
                organizationScope = value;
                OnPropertyChanged(() => OrganizationScope);
            }
        }
    }
}
