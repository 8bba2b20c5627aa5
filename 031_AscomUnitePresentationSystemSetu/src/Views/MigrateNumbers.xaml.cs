/*
 * View carrying the ViewExport name "MigrateNumbers"; with a Shared creation policy MEF gives one
 * instance per container, and the imported MigrateNumbersViewModel is kept only as its
 * DataContext.
 */
namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    using System.ComponentModel.Composition;
    using Ascom.Unite.Presentation.SystemSetup.ViewModels.MigrateNumbers;

    /// <summary>
    /// The "MigrateNumbers" navigation target.
    /// </summary>
    [ViewExport("MigrateNumbers")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class MigrateNumbers
    {
        public MigrateNumbers()
        {
            InitializeComponent();
        }

        [Import]
        public MigrateNumbersViewModel ViewModel
        {
            // The "as" cast returns null if DataContext holds anything other than a
            // MigrateNumbersViewModel.
            get => DataContext as MigrateNumbersViewModel;
            set => DataContext = value;
        }
    }
}
