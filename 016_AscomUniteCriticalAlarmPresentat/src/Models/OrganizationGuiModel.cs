/*
 * Adds tree and view state to OrganizationModel for a selectable organization hierarchy. The state
 * covers a Parent link, child organizations, selection, expansion and indeterminate flags, and two
 * warning flags. Each bool setter and the Parent setter raise a change notification through the
 * inherited OnPropertyChanged. SortName builds a string key from members of the base model.
 */
using System.Collections.ObjectModel;

using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    public class OrganizationGuiModel : OrganizationModel
    {
        private bool isSelected;
        private bool isExpanded;
        private bool isIndeterminate;
        /// <summary>
        /// Starts true, while the other flags start false.
        /// </summary>
        private bool isEnabled = true;
        private bool hasEmptyLocationConditions;
        private bool hasCatchNetThatNeedsActivation;
        private readonly ObservableCollection<OrganizationGuiModel> organizations = new ObservableCollection<OrganizationGuiModel>();
        private OrganizationGuiModel parent;

        public OrganizationGuiModel Parent
        {
            get => parent;
            set
            {
                parent = value;
                OnPropertyChanged(() => Parent);
            }
        }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public bool IsIndeterminate
        {
            get => isIndeterminate;
            set
            {
                isIndeterminate = value;
                OnPropertyChanged(() => IsIndeterminate);
            }
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                OnPropertyChanged(() => IsEnabled);
            }
        }

        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                OnPropertyChanged(() => IsExpanded);
            }
        }
        
        public bool HasEmptyLocationConditions
        {
            get => hasEmptyLocationConditions;
            set
            {
                hasEmptyLocationConditions = value;
                OnPropertyChanged(() => HasEmptyLocationConditions);
            }
        }

        public bool HasCatchNetThatNeedsActivation
        {
            get => hasCatchNetThatNeedsActivation;
            set
            {
                hasCatchNetThatNeedsActivation = value;
                OnPropertyChanged(() => HasCatchNetThatNeedsActivation);
            }
        }

        public ObservableCollection<OrganizationGuiModel> Organizations
        {
            get => organizations;
            set
            {
                // Clears and refills the readonly collection so bindings keep one instance. Unlike
                // LocationUiMappingModel, no handler here sets Parent on added children, so
                // callers must set it themselves.
                organizations.Clear();
                organizations.AddRange(value);
            }
        }

        /// <summary>
        /// Departments use Name:Id as the key, and every other kind uses ParentName:ParentId:Name.
        /// A child whose parent values match its department therefore begins with that department's
        /// key. For example, department ICU with Id 7 gives "ICU:7", and child Bed 1 gives
        /// "ICU:7:Bed 1". The key is computed on each read and raises no notification.
        /// </summary>
        public string SortName => Kind == OrganizationKindModel.Department ? Name + ":" + Id : ParentName + ":" + ParentId + ":" + Name;
    }
}
