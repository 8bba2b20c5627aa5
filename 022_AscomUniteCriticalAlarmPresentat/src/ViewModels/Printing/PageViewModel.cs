using System.Windows;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels.Printing
{
    /// <summary>
    ///     Holds the graphic representation (PageVisual) of a page.
    /// </summary>
    public class PageViewModel : BindableBase
    {
        /// <summary>
        /// Set without change notification, so bindings see only the value present when they first
        /// read it.
        /// </summary>
        public UIElement PageVisual { get; set; }
    }
}
