/*
 * Contract for an editable zone view model with a color and name over a ZoneModel, reporting
 * validation errors through INotifyDataErrorInfo.
 */
using Ascom.Unite.Presentation.Facades.Models;
using System.ComponentModel;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings.Zones
{
    public interface IZoneViewModel : INotifyDataErrorInfo
    {
        ZoneColorViewModel Color { get; set; }
        string Name { get; set; }
        ZoneModel ZoneModel { get; }
        bool Validate();
    }
}
