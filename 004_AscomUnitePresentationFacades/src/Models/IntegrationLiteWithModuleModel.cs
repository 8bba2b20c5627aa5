/*
 * Presentation model pairing an integration's id, name and event state server IP with its module,
 * CardiomaxCardModel, integration kind and the ids of its organizations. Every scalar setter
 * stores the value and calls OnPropertyChanged unconditionally, so re-assigning the same value
 * still reports a change. The organization id list is a single readonly collection that is
 * refilled in place rather than replaced.
 */
using System.Collections.ObjectModel;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class IntegrationLiteWithModuleModel : TimestampModel
    {
        private int id;
        public int Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                this.OnPropertyChanged(() => this.Id);
            }
        }

        private string name;
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.OnPropertyChanged(() => this.Name);
            }
        }

        private string eventStateServerIp;
        public string EventStateServerIp
        {
            get { return this.eventStateServerIp; }
            set
            {
                this.eventStateServerIp = value;
                this.OnPropertyChanged(() => this.EventStateServerIp);
            }
        }

        private ModuleModel module;
        public ModuleModel Module
        {
            get { return this.module; }
            set
            {
                this.module = value;
                this.OnPropertyChanged(() => this.Module);
            }
        }

        private CardiomaxCardModel cardiomaxCardModel;
        public CardiomaxCardModel CardiomaxCardModel
        {
            get { return this.cardiomaxCardModel; }
            set
            {
                this.cardiomaxCardModel = value;
                this.OnPropertyChanged(() => this.CardiomaxCardModel);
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

        /// <summary>
        /// Readonly, so the instance handed out by the getter never changes and bindings attached
        /// to it keep working after the setter runs.
        /// </summary>
        private readonly ObservableCollection<int> organizationIds = new ObservableCollection<int>();
        public ObservableCollection<int> OrganizationIds
        {
            get { return this.organizationIds; }
            set
            {
                // Assigning the same instance returns early; without this check Clear would empty
                // the source before it was copied, leaving the list empty.
                if (Equals(value, this.organizationIds))
                {
                    return;
                }
                // The setter raises no OnPropertyChanged for OrganizationIds; listeners learn of
                // the new ids only from the collection's own Reset and Add notifications.
                this.organizationIds.Clear();
                value.ForEach(orgid => this.organizationIds.Add(orgid));
            }
        }
    }
}
