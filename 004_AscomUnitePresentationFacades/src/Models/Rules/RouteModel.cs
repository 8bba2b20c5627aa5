/*
 * A route with an Id and an ordered list of route nodes, raising change notifications when either
 * is set to a different value.
 */
using System.Collections.ObjectModel;

namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
	public class RouteModel : NotificationModel
	{
		private int id;
		private readonly ObservableCollection<RouteNodeModel> routeNodes = new ObservableCollection<RouteNodeModel>();

		public int Id { get => id; set { if (id != value) { id = value; OnPropertyChanged(() => Id); } } }

        public ObservableCollection<RouteNodeModel> RouteNodes
        {
            get { return routeNodes; }
            set
            {
                // Without this check, assigning the collection to itself would clear it and copy
                // nothing. Otherwise the items are copied into the readonly collection.
                if (Equals(value, routeNodes)) return;
                routeNodes.Clear();
                foreach (var item in value)
                {
                    routeNodes.Add(item);
                }
                OnPropertyChanged(() => RouteNodes);
            }
        }
    }
}
