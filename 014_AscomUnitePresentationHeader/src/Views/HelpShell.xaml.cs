/*
 * Shared help view in NewHelpRegion; setting its view model hands over the XAML help control,
 * whose width is rechecked on every size change.
 */
using Ascom.Unite.Presentation.Common;
using Ascom.Unite.Presentation.Common.Controls;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Header.Views
{
    [ViewExport(RegionName = "NewHelpRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class HelpShell : UserControl
    {
        public HelpShell()
        {
            InitializeComponent();
            SizeChanged += (sender, args) => { helpControl.AdjustWidthIfNecessary(); };

        }

        [Import]
        public ViewModels.HelpShellViewModel ViewModel
        {
            get { return DataContext as ViewModels.HelpShellViewModel; }
            set
            {
                // MEF fills this import after the constructor has run InitializeComponent, so
                // helpControl already exists.
                DataContext = value;
                ViewModel.Help = helpControl;
            }
        }
    }
}
