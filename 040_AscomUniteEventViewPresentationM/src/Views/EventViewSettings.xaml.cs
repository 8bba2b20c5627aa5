/*
 * Settings view exported under the name EventViewSettings, the same view name the module uses for
 * its help registration, and shared as a single MEF instance. MEF imports its view model, which
 * becomes the DataContext that the markup bindings use.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.EventView.Presentation.Module.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.EventView.Presentation.Module.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Delivers the settings user control.
    /// </summary>
    [ViewExport("EventViewSettings")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class EventViewSettings : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventViewSettings"/> class.
        /// </summary>
        public EventViewSettings()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// The getter returns null if the DataContext has been replaced with another type.
        /// </summary>
        [Import]
        public EventViewClientAdministrationViewModel ViewModel
        {
            get => this.DataContext as EventViewClientAdministrationViewModel;
            set => this.DataContext = value;
        }

        #endregion
    }
}
