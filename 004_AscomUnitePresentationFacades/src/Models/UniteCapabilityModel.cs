/*
 * Holds capability details for binding: a module key, a customer name, a validity flag and a list
 * of interface names. Scalar setters store their value and notify, while Interfaces is one
 * ObservableCollection that assignment refills.
 */
namespace Ascom.Unite.Presentation.Facades.Models {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using UtilityLibrary.Extensions;

    public class UniteCapabilityModel : NotificationModel {
        #region Fields

        private readonly ObservableCollection<string> interfaces = new ObservableCollection<string>();

        private string moduleKey;
        private string customerName;
        private bool validModuleKey;

        #endregion

        #region Public Properties

        public string ModuleKey {
            get => this.moduleKey;

            set {
                this.moduleKey = value;
                this.OnPropertyChanged(() => this.ModuleKey);
            }
        }

        public string CustomerName {
            get => this.customerName;

            set {
                this.customerName = value;
                this.OnPropertyChanged(() => this.CustomerName);
            }
        }

        /// <summary>
        /// A plain flag set from outside; this model does not check ModuleKey itself.
        /// </summary>
        public bool ValidModuleKey {
            get => this.validModuleKey;

            set {
                this.validModuleKey = value;
                this.OnPropertyChanged(() => this.ValidModuleKey);
            }
        }

        public ICollection<string> Interfaces {
            get => this.interfaces;

            set {
                // Assigning the collection's own instance returns early, because clearing it first
                // would lose the items to copy. Refilling raises CollectionChanged, not
                // PropertyChanged.
                if (Equals(value, this.interfaces)) {
                    return;
                }

                this.interfaces.Clear();
                value.ForEach(model => this.interfaces.Add(model));
            }
        }

        #endregion
    }
}
