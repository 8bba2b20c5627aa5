using System.Collections.Generic;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models
{
    /// <summary>
    /// The model for needs for view
    /// </summary>
    public class NeedModel : NotificationModel
    {
        /// <summary>
        /// A plain List, not an ObservableCollection: refilling it through the setter raises no
        /// notification, so bound views do not see the new organizations.
        /// </summary>
        private readonly List<OrganizationModel> organizations = new List<OrganizationModel>();

        private int id;
        private string description;

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public int Id
        {
            get { return id; }
            set
            {
                id = value;
                OnPropertyChanged(() => Id);
            }
        }

        /// <summary>
        /// Gets or sets the Description
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Gets or sets the ICollection of organisation for the need
        /// </summary>
        public ICollection<OrganizationModel> Organizations
        {
            get { return organizations; }
            set
            {
                // Self-assignment guard; without it Clear would empty the source before it is
                // copied. A null value throws after Clear.
                if (Equals(value, organizations))
                {
                    return;
                }
                organizations.Clear();
                value.ForEach(model => organizations.Add(model));
            }
        }
    }
}
