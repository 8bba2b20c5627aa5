/*
 * Gives the list view its priority filter and sort choices, and every read builds a new list, so
 * edits to it are lost.
 */
using System.Collections.Generic;

namespace Ascom.Unite.EventView.Presentation.Models
{
    public class UserInterfaceListViewModel : UserInterfaceViewModel
    {
        /// <summary>
        /// Runs Info to Alarm, the reverse of the enum numbering.
        /// </summary>
        public List<ClientEventPriorityFilterEnumModel> AvailablePriorityFilter => new List<ClientEventPriorityFilterEnumModel>()
        {
            ClientEventPriorityFilterEnumModel.Info,
            ClientEventPriorityFilterEnumModel.Low,
            ClientEventPriorityFilterEnumModel.Medium,
            ClientEventPriorityFilterEnumModel.High,
            ClientEventPriorityFilterEnumModel.Alarm,
        };

        /// <summary>
        /// Each pair holds a sort name and its enum value, such as Priority with 0.
        /// </summary>
        public List<KeyValuePair<string, int>> AvailablePrioritySort => new List<KeyValuePair<string, int>>()
        {
            new KeyValuePair<string, int>(ClientEventSortEnumModel.Priority.ToString(), 0),
            new KeyValuePair<string, int>(ClientEventSortEnumModel.Time.ToString(), 1),
        };
    }
}
