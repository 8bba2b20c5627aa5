/*
 * Bindable filter entry for one competence credential type, holding an optional Id, a Name, a
 * selection flag and a Count; each setter goes through the base class's SetProperty with its own
 * property name.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Users.Models
{
    public class CompetenceCredentialTypeFilterModel : NotificationModel
    {
        /// <summary>
        /// Nullable, so an entry can exist without a type id.
        /// </summary>
        private int? id;
        private string name;
        private bool isSelected;
        private int count;

        public int? Id
        {
            get => id;
            set => SetProperty(ref id, value, nameof(Id));
        }

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value, nameof(Name));
        }

        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value, nameof(IsSelected));
        }

        public int Count
        {
            get => count;
            set => SetProperty(ref count, value, nameof(Count));
        }
    }
}
