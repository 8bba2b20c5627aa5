/*
 * Base for route nodes, holding a name, description, Id and list of conditions, each with change
 * notification. It also holds a content template name that each subclass sets in its constructor.
 */
using System.Collections.ObjectModel;
using Ascom.Unite.Presentation.Facades.Extensions;

namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
	public class RouteNodeModel : NotificationModel
	{
        private int id;
        private string name;
        private string description;
        private string contentTemplateName;
        /// <summary>
        /// Readonly, and the Conditions setter copies into it, so the collection instance stays the
        /// same for the node's lifetime.
        /// </summary>
        private readonly ObservableCollection<RouteNodeConditionModel> routeNodeConditions = new ObservableCollection<RouteNodeConditionModel>();

        public RouteNodeModel()
        {
            ContentTemplateName = "UnspecifiedTemplate";
        }

        public string Name { get => name; set { if (name != value) { name = value; OnPropertyChanged(() => Name); } } }

        public string Description { get => description; set { if (description != value) { description = value; OnPropertyChanged(() => Description); } } }

        public int Id { get => id; set { if (id != value) { id = value; OnPropertyChanged(() => Id); } } }

        public ObservableCollection<RouteNodeConditionModel> Conditions
        {
            get { return routeNodeConditions; }
            set
            {
                // Reference equality guards self-assignment, which would otherwise clear the
                // conditions and copy none back.
                if (Equals(value, routeNodeConditions)) return;
                routeNodeConditions.Clear();
                foreach (var item in value)
                    routeNodeConditions.Add(item);
                OnPropertyChanged(() => Conditions);
            }
        }

        /// <summary>
        /// Unlike the other properties, setting this raises no change notification.
        /// </summary>
        public string ContentTemplateName { get => contentTemplateName; set => contentTemplateName = value; }

        /// <summary>
        /// Returns a new node with default values and the unspecified template.
        /// </summary>
        public virtual RouteNodeModel GetNewModel()
        {
            return new RouteNodeModel { };
        }
    }
}
