/*
 * Holds one driver's editable state for binding: identity, integration link and kind, creation and
 * update times, version, name, and a settings collection. Each scalar setter compares the new
 * value against its backing field. Only when they differ does it store the value and call
 * OnPropertyChanged with a lambda naming the property, so repeating an assignment does nothing.
 * The Settings setter works differently: it empties the current collection, refills it with the
 * incoming items, then points the field at the incoming instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    public class DriverModel : TimestampModel
    {
        /// <summary>
        /// The settings field initializer still runs with this empty constructor, so Settings
        /// starts as an empty collection rather than null.
        /// </summary>
        public DriverModel() { }
        private int id;
        public int Id { get => id; set
            {
                if (id != value)
                {
                    id = value;
                    OnPropertyChanged(() => Id);
                }
            }
        }

        private bool isEditing;
        public bool IsEditing { get => isEditing; set
            {
                if(isEditing != value)
                {
                    isEditing = value;
                    OnPropertyChanged(() => IsEditing);
                }
            } 
        }

        private int integrationId;
        public int IntegrationId
        {
            get => integrationId;
            set
            {
                if (integrationId != value)
                {
                    integrationId = value;
                    OnPropertyChanged(() => IntegrationId);
                }
            }
        }

        private IntegrationKindModel integrationKind;
        public IntegrationKindModel IntegrationKind
        {
            get => integrationKind;
            set
            {
                // For a class type, != compares references unless IntegrationKindModel overloads
                // it. So assigning an equal but distinct instance still counts as a change.
                if(integrationKind != value)
                {
                    integrationKind = value;
                    OnPropertyChanged(() => IntegrationKind);
                }
            }
        }
        private DateTime created;
        public DateTime Created
        {
            get => created;
            set
            {
                if (created != value)
                {
                    created = value;
                    OnPropertyChanged(() => Created);
                }
            }
        }

        private DateTime lastUpdate;
        public DateTime LastUpdate
        {
            get => lastUpdate;
            set
            {
                if (lastUpdate != value)
                {
                    lastUpdate = value;
                    OnPropertyChanged(() => LastUpdate);
                }
            }
        }

        private string version;
        public string Version
        {
            get => version;
            set
            {
                if (version != value)
                {
                    version = value;
                    OnPropertyChanged(() => Version);
                }
            }
        }

        private string name;
        public string Name
        {
            get => name;
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(() => Name);
                }
            }
        }

        private ObservableCollection<SettingModel> settings = new ObservableCollection<SettingModel>();

        public ObservableCollection<SettingModel> Settings
        {
            get => settings;
            set
            {
                // ObservableCollection does not override Equals, so this static Equals only skips
                // the assignment when the same instance is passed back in.
                if (Equals(value, settings)) return;
                // The old instance is cleared and refilled before the swap, so anyone still
                // holding the previous reference sees the new items too. For example, two old
                // settings and three incoming ones leave the old collection holding those three.
                settings.Clear();

                value.ForEach(s => settings.Add(s));
                settings = value;
                OnPropertyChanged(() => Settings);
            }
        }
    }
}
