/*
 * Shows the MoreInfo element only when the content stack panel would be taller than the layout
 * root. It re-measures on load, on every layout root size change, and whenever the
 * InfrastructureViewModel changes its selected module.
 */
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Controls
{
    /// <summary>
    /// Interaction logic for ModuleSummary.xaml
    /// </summary>
    public partial class ModuleSummary : UserControl
    {
        public ModuleSummary()
        {
            this.InitializeComponent();
        }

        private void OnLayoutRootSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.MeasureStackPanel();
        }

        private void OnLayoutRootLoaded(object sender, RoutedEventArgs e)
        {
            this.MeasureStackPanel();

            this.LayoutRoot.SizeChanged += this.OnLayoutRootSizeChanged;

            if (!(this.DataContext is InfrastructureViewModel viewModel))
            {
                return;
            }

            // This hook is added only when the DataContext is already an InfrastructureViewModel
            // at load time; otherwise only size changes trigger re-measuring.
            viewModel.SelectedModuleChanged += (o, args) => this.MeasureStackPanel();
        }

        private void MeasureStackPanel()
        {
            // Measuring with infinite height gives the panel's full natural height at the current
            // width, so a taller DesiredSize means some content is cut off.
            this.LayoutStackPanel.Measure(new Size(this.LayoutRoot.ActualWidth, double.PositiveInfinity));

            this.MoreInfo.Visibility = this.LayoutStackPanel.DesiredSize.Height > this.LayoutRoot.ActualHeight
                                     ? Visibility.Visible
                                     : Visibility.Collapsed;
        }
    }
}
