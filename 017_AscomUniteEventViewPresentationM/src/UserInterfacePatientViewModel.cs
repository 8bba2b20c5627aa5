/*
 * Gives the patient view its priority filter and patient sort choices, and each read builds a new
 * list, so edits to it are lost.
 */
using System.Collections.Generic;

namespace Ascom.Unite.EventView.Presentation.Models
{
    public class UserInterfacePatientViewModel : UserInterfaceViewModel
    {
        /// <summary>
        /// Ordered Info to Alarm, the reverse of the enum numbering.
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
        /// LocationName is listed first, yet each number still matches its enum value: LocationName
        /// 1, PatientName 0, OccupiedBed 2.
        /// </summary>
        public List<KeyValuePair<string, int>> AvailablePrioritySort => new List<KeyValuePair<string, int>>()
        {
            new KeyValuePair<string, int>(ClientEventPatientViewSortEnumModel.LocationName.ToString(), 1),
            new KeyValuePair<string, int>(ClientEventPatientViewSortEnumModel.PatientName.ToString(), 0),
            new KeyValuePair<string, int>(ClientEventPatientViewSortEnumModel.OccupiedBed.ToString(), 2),
        };
    }
}
