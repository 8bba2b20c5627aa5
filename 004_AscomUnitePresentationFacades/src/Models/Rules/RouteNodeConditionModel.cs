/*
 * Holds an Id and a Condition string for a route node, raising a change notification only when
 * either value actually changes.
 */
namespace Ascom.Unite.Presentation.Facades.Models.Rules
{
	public class RouteNodeConditionModel : NotificationModel
	{
		private string condition;
		private int id;

        public int Id { get => id; set { if (id != value) { id = value; OnPropertyChanged(() => Id); } } }

        public string Condition { get => condition; set { if (condition != value) { condition = value; OnPropertyChanged(() => Condition); } } }
    }
}
