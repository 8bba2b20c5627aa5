/*
 * Code-behind for a modal window where the user picks a device and badge. It takes its view model
 * from the window's resources and initializes it on construction. It can also pass the model the
 * user being edited, and it reports the outcome through DialogResult and the model's WasCanceled
 * flag.
 */
using System.Windows;
using System.Windows.Controls;

using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Models;
using System.Collections.Generic;

namespace Ascom.Unite.Assign.ApplicationParts.DeviceBadgeSelector
{
  /// <summary>
  /// Interaction logic for SelectDeviceBadgeDialog.xaml
  /// </summary>
  public partial class SelectDeviceBadgeDialog : Window
  {
    public SelectDeviceBadgeDialog()
    {
      InitializeComponent();

      Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);

      Unloaded += (sender, e) => Model.Unload();

      Loaded += OnLoaded;
    }

    public SelectDeviceBadgeDialog(DeviceWithUserModel selectedUser, IReadOnlyList<DeviceWithUserModel> devicesWithUsers, bool requirePhoneSelected) : this()
    {      
      Model.PrepareDevicesAndBadges(selectedUser, devicesWithUsers, requirePhoneSelected);
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {      
      deviceComboBox.Focus();

      SizeToContent = SizeToContent.Height;
    }    

    /// <summary>
    /// Resolved from the XAML resource dictionary, so it is only usable after InitializeComponent
    /// has run; both constructors rely on that order.
    /// </summary>
    public SelectDeviceBadgeViewModel Model => ((SelectDeviceBadgeViewModel)Resources["ViewModel"]);

    private void OkClick(object sender, RoutedEventArgs e)
    {
      Model.WasCanceled = false;
      DialogResult = true;
    }

    private void CancelClick(object sender, RoutedEventArgs e)
    {
      Model.WasCanceled = true;
      DialogResult = false;     
    }

    private void NotNowClick(object sender, RoutedEventArgs e)
    {      
      Model.WasCanceled = false;
      DialogResult = true;
    }

    private void SelectDeviceBadgeDialog_OnLoaded(object sender, RoutedEventArgs e)
    {
      // Sizes all three buttons to the widest one, rounded up: widths 72.3, 80.1 and 65 give 81
      // each.
      var maxWidth = System.Math.Ceiling(System.Math.Max(OkButton.ActualWidth, System.Math.Max(NotNowButton.ActualWidth, CancelButton.ActualWidth)));

      OkButton.Width = NotNowButton.Width = CancelButton.Width = maxWidth;
    }
  }
}
