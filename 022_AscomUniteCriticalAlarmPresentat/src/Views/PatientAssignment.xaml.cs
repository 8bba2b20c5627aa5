/*
 * Code-behind of the shared patient assignment view, whose DataContext is the imported
 * PatientAssignmentViewModel. The print and Excel export buttons open modal windows owned by the
 * main window. These are centred on the screen that holds the main window, with pixel values
 * converted to device-independent units. The copy work-shift toggle opens a popup whose radio
 * buttons set the view model's copy kind. In that popup, Escape unchecks the toggle, and Return
 * unchecks it and runs the copy command. Other handlers switch the staff card template and refresh
 * settings when the view loads.
 */
using System;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Controls;
using Ascom.Unite.Presentation.EventArguments;
using Ascom.Unite.Presentation.Facades;
using Screen = System.Windows.Forms.Screen;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Views
{
    /// <summary>
    /// Interaction logic for PatientAssignment.xaml
    /// </summary>
    [ViewExport("PatientAssignment")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class PatientAssignment
    {
        public PatientAssignment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting the imported view model replaces the DataContext. The getter returns null if the
        /// DataContext holds another type.
        /// </summary>
        [Import]
        public PatientAssignmentViewModel ViewModel
        {
            get { return DataContext as PatientAssignmentViewModel; }
            set { DataContext = value; }
        }

        private void PrintClick(object sender, RoutedEventArgs e)
        {
            // The direct cast throws if the DataContext is not a PatientAssignmentViewModel.
            var report = ((PatientAssignmentViewModel)DataContext).Unit;
            var dataContext = PrintPreviewWindowViewModel.RenderUnit(report);
            var popup = new PrintPreviewWindow { DataContext = dataContext };
            var mainWindow = Application.Current.MainWindow;
            // WorkingArea is given in physical pixels for the screen showing the main window.
            // EnsureHandle creates the window handle if it does not exist yet.
            Rectangle workingArea = Screen.FromHandle(new WindowInteropHelper(mainWindow).EnsureHandle()).WorkingArea;
            // M11 is the horizontal scale from DIPs to device pixels, for example 1.5 at 144 DPI.
            // It falls back to 1.0 when there is no presentation source or composition target, and
            // this one factor is used for both axes.
            var dpi = ((HwndSource)PresentationSource.FromVisual(Application.Current.MainWindow))?.CompositionTarget?.TransformToDevice.M11 ?? 1.0;
            popup.WindowState = WindowState.Normal;
            // Example: a 1920x1080 px working area at scale 1.5 gives a window 720 DIP tall. Its
            // width is the smaller of 1280 and 720 * 0.8 = 576, and Top and Left then centre it.
            popup.Height = workingArea.Height / dpi;
            popup.Top = workingArea.Top / dpi + ((workingArea.Height / dpi) / 2) - popup.Height / 2;
            popup.Width = Math.Min(workingArea.Width / dpi, popup.Height * 0.8);
            popup.Left = workingArea.Left / dpi + ((workingArea.Width / dpi) / 2) - popup.Width / 2;
            popup.Owner = mainWindow;
            popup.ShowDialog();
        }

        private void ExcelExportClick(object sender, RoutedEventArgs e)
        {
            var report = ((PatientAssignmentViewModel)DataContext).Unit;
            var popup = new ExcelExportWindow();
            // The close action sets DialogResult, which closes the modal window and ends
            // ShowDialog after a successful export.
            popup.DataContext = new ExcelExportViewModel(report, () => popup.DialogResult = true);

            var mainWindow = Application.Current.MainWindow;
            Rectangle workingArea = Screen.FromHandle(new WindowInteropHelper(mainWindow).EnsureHandle()).WorkingArea;
            var dpi = ((HwndSource)PresentationSource.FromVisual(Application.Current.MainWindow))?.CompositionTarget?.TransformToDevice.M11 ?? 1.0;
            popup.WindowState = WindowState.Normal;
            // Only the position is set here, from the Height and Width the window already has, so
            // the window is centred but not resized.
            popup.Top = workingArea.Top / dpi + ((workingArea.Height / dpi) / 2) - popup.Height / 2;
            popup.Left = workingArea.Left / dpi + ((workingArea.Width / dpi) / 2) - popup.Width / 2;
            popup.Owner = mainWindow;
            popup.ShowDialog();
        }

        private void PopupDialogOnOkClick(object sender, IsHandledEventArgs e)
        {
        }

        /// <summary>
        /// The checked radio decides what Copy takes along, whether OK or Return starts it.
        /// </summary>
        private void CopyKindChecked(object sender, RoutedEventArgs e)
        {
            // Any radio other than radioCopyStaff maps to StaffAndAssignments.
            ViewModel.CopyKind = sender == radioCopyStaff ? WorkShiftCopyKind.Staff : WorkShiftCopyKind.StaffAndAssignments;
        }

        private void CopyButtonCheckedStateChanged(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable; only an explicit true repositions the popup against the
            // button.
            if (copyButton.IsChecked != null && copyButton.IsChecked.Value)
            {
                copyPopup.AdjustPosition(copyButton, true);
            }
        }

        private void CopyPopupOpened(object sender, RoutedEventArgs e)
        {
            // Copying staff and assignments is the preselected option only when the shift has user
            // assignments. Otherwise that radio is disabled and staff only is checked.
            if (ViewModel.WorkShiftHasUserAssignments)
            {
                radioCopyStaffAndAssignments.IsEnabled = true;
                radioCopyStaffAndAssignments.IsChecked = true;
                radioCopyStaffAndAssignments.Focus();
            }
            else
            {
                radioCopyStaffAndAssignments.IsEnabled = false;
                radioCopyStaff.IsChecked = true;
                radioCopyStaff.Focus();
            }
        }

        private void CopyPopupKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The event is first passed to the control's own key-up handling.
            OnKeyUp(e);

            if (e.Key == System.Windows.Input.Key.Escape)
            {
                copyButton.IsChecked = false;
            }
            else if (e.Key == System.Windows.Input.Key.Return && copyButton.IsEnabled)
            {
                // Return acts only while the copy button is enabled. The toggle is unchecked
                // before the copy command runs with the current copy kind.
                copyButton.IsChecked = false;
                ViewModel.CopyWorkShiftCommand.Execute();
            }
        }

        private void StaffCardSizeClick(object sender, RoutedEventArgs e)
        {
            ToggleButton toggleButton = sender as ToggleButton;
            if (toggleButton != null)
            {
                // A checked toggle selects the small staff card template; unchecked or
                // indeterminate selects the large one.
                if (toggleButton.IsChecked == true)
                    StaffListUserControl.SetSmallStaffTemplate();
                else
                    StaffListUserControl.SetLargeStaffTemplate();
            }
        }

        private void PatientAssignment_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Settings are refreshed on every Loaded event. WPF can raise Loaded again when the
            // shared view is re-added to the visual tree.
            ViewModel.UpdateSettings();
        }
    }
}
