/*
 * Global settings view exported under the name GlobalSettings and shared as a single MEF instance.
 * Its imported view model is used directly as the DataContext for the markup bindings.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.EventView.Presentation.Module.ViewModels;
using Ascom.Unite.Presentation;

namespace Ascom.Unite.EventView.Presentation.Module.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for GlobalSettings.xaml
    /// </summary>
    [ViewExport("GlobalSettings")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class GlobalSettings : UserControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSettings"/> class.
        /// </summary>
        public GlobalSettings()
        {
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Public Properties

        /// <summary>
        /// MEF sets this import after construction. The getter returns null if the DataContext
        /// holds any other type.
        /// </summary>
        [Import]
        public GlobalSettingsViewModel ViewModel
        {
            get => this.DataContext as GlobalSettingsViewModel;
            set => this.DataContext = value;
        }

        #endregion
    }
}
