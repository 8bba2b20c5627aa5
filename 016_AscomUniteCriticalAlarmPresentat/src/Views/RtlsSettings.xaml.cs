/*
 * Code-behind for the RTLS settings view. It exposes the view model through DataContext and clears
 * the comparison combo box, both on cancel and on edit when no comparison is chosen.
 */
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views
{
    public partial class RtlsSettings
    {
        public RtlsSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this property, and the value is stored as DataContext. The getter returns null
        /// when DataContext is of any other type.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        public RtlsSettingsViewModel ViewModel
        {
            get { return this.DataContext as RtlsSettingsViewModel; }
            set { this.DataContext = value; }
        }

        private void BtnEditbatteryCondition_OnClick(object sender, RoutedEventArgs e)
        {
            // Index -1 leaves the combo box empty when the comparison is None or unset.
            if (ViewModel.SelectedComparisonItem == BatteryConditionComparisonTypeModel.None || ViewModel.SelectedComparisonItem == null)
            {
                ComparisonCombobox.SelectedIndex = -1;
            }
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            ComparisonCombobox.SelectedIndex = -1;
        }
    }
}
