/*
 * Holds the global settings, dismiss reasons and predefined reminders as observable collections.
 * Replacing a whole collection through a setter raises change notification when the new reference
 * differs. Adding or removing items inside a collection is reported only by the collection's own
 * events. GetSetting looks up one setting by its key.
 */
using System.Linq;
using Ascom.Unite.Presentation.Facades.Models;
using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace Ascom.Unite.EventView.Presentation.Models
{
	public class GlobalSettingsModel : BindableBase
	{
		private ObservableCollection<DismissReasonModel> dismissReasons;
		private ObservableCollection<PredefinedReminderModel> predefinedReminders;
		private ObservableCollection<GlobalSettingModel> settings;

        public virtual ObservableCollection<GlobalSettingModel> Settings
		{
	        get => settings;

	        set
	        {
		        if (Equals(value, settings))
		        {
					return;
		        }

		        settings = value;
		        OnPropertyChanged(() => Settings);
	        }
        }

		public ObservableCollection<DismissReasonModel> DismissReasons
		{
			get { return dismissReasons; }
			set
			{
				if (Equals(value, dismissReasons))
				{
					return;
				}
				dismissReasons = value;
				OnPropertyChanged(() => DismissReasons);
			}
		}


        public ObservableCollection<PredefinedReminderModel> PredefinedReminders
        {
			get
			{
				return predefinedReminders;
			}
			set
			{
				if (Equals(value, predefinedReminders))
				{
					return;
				}
				predefinedReminders = value;
				OnPropertyChanged(() => PredefinedReminders);
			}
		}

        public GlobalSettingModel GetSetting(GlobalSettingTypeEnumModel settingsType)
        {
			// Returns null when Settings is null or holds no matching key; with duplicate keys,
			// the first in collection order wins.
			return Settings?.FirstOrDefault(item => item.Key == settingsType);
		}
	
	}
}
