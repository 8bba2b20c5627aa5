/*
 * Holds one image presentation server's id, address, version, version date and settings for
 * binding. The scalar setters compare against the stored value and call OnPropertyChanged only on
 * a real change, so assigning the same value twice reports nothing. The settings list is an
 * ObservableCollection whose setter refills the old instance before swapping in the new one.
 */
using System.Collections.ObjectModel;

namespace Ascom.Unite.Presentation.Facades.Models
{
    using System;

    using Ascom.Unite.UtilityLibrary.Extensions;

    public class ImagePresentationServerModel : NotificationModel
    {
        private int id;

        public int Id
        {
            get
            {
                return this.id;
            }

            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.OnPropertyChanged(() => this.Id);
                }
            }
        }


        private string address;

        public string Address
        {
            get
            {
                return this.address;
            }

            set
            {
                // String comparison with != is by value, so setting the same text again is silent;
                // the same holds for the DateTime comparison on VersionDate.
                if (this.address != value)
                {
                    this.address = value;
                    this.OnPropertyChanged(() => this.Address);
                }
            }
        }


        private string version;

        public string Version
        {
            get
            {
                return this.version;
            }

            set
            {
                if (this.version != value)
                {
                    this.version = value;
                    this.OnPropertyChanged(() => this.Version);
                }
            }
        }


        private DateTime versionDate;

        public DateTime VersionDate
        {
            get
            {
                return this.versionDate;
            }

            set
            {
                if (this.versionDate != value)
                {
                    this.versionDate = value;
                    this.OnPropertyChanged(() => this.VersionDate);
                }
            }
        }


        private ObservableCollection<SettingModel> settings = new ObservableCollection<SettingModel>();

        public ObservableCollection<SettingModel> Settings
        {
            get
            {
                return this.settings;
            }

            set
            {
                // ObservableCollection does not override Equals, so this is reference equality:
                // assigning the same instance is a no-op, while a different instance with equal
                // items still goes through the refill below.
                if (Equals(value, this.settings))
                {
                    return;
                }

                // The old collection is cleared and refilled with the new items before the field
                // is replaced, so anything still holding the old instance sees the same contents;
                // assigning a two-item list leaves both instances holding those two items.
                this.settings.Clear();
                value.ForEach(s => this.settings.Add(s));

                this.settings = value;
                this.OnPropertyChanged(() => this.Settings);
            }
        }
    }
}
