using Prism.Mvvm;
using Ascom.Unite.Services.DataContracts.Notification;

namespace Ascom.Unite.Presentation.Users.Models
{
    /// <summary>
    /// A settings group as the priority list shows it: id, name, priority and row version.
    /// </summary>
    public class SettingsGroupModel : BindableBase
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public int Priority { get; set; }

        public byte[] Timestamp { get; set; }

        public SettingsGroupsNotification.SettingsGroup ToSettingsGroup()
        {
            return new SettingsGroupsNotification.SettingsGroup(Id, Name, Priority, Timestamp);
        }
    }

    /// <summary>
    /// Carries the details of an entity after an update command succeeded.
    /// </summary>
    public class DetailsUpdatedCommandModel<T>
    {
        public DetailsUpdatedCommandModel(T details)
        {
            Details = details;
        }

        public T Details { get; }
    }
}
