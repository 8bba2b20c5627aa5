/*
 * Code-behind for a WPF view that reads its view model from the "ViewModel" resource, initializes
 * it on construction with the service locator's shell view model and facade, and unloads it when
 * the control unloads. Handlers turn UI events into view-model calls: clearing searches, running
 * search commands on Enter, deselecting on tab change and editing staff on double-click. Other
 * handlers keep scroll viewers aligned, highlight matching location rows on hover and give the
 * toolbar buttons equal width on load. A handler also clears the staff selection when the
 * logged-in user may only handle itself.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Models;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
	/// <summary>
	/// Interaction logic for MainView.xaml
	/// </summary>
	public partial class MainView : UserControl
	{
		public MainView()
		{
			InitializeComponent();

			Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);

			Unloaded += (sender, arg) => { Model.Unload(); };
		}

		public MainViewModel Model
		{
			get { return (MainViewModel) Resources["ViewModel"]; }
		}

		#region Instance

		public void RemoveSearchStaffText_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			searchStaffTextbox.Clear();
			Model.IsEmptySearch = false;
		}

		private void RemoveSearchDevicesText_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			searchDevicesTextbox.Clear();
			Model.IsEmptySearch = false;
		}

		private void assignmentRoleList_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// The role list's vertical offset drives both the location/patient column and the role
			// column, and its horizontal offset drives the role header, so rows and headers stay
			// aligned.
			var offset = ((ScrollViewer) sender).VerticalOffset;

			locationPatientScroll.ScrollToVerticalOffset(offset);

			assignmentRoleScroll.ScrollToVerticalOffset(offset);

			roleHeaderScroll.ScrollToHorizontalOffset(((ScrollViewer)sender).HorizontalOffset);
		}

		private void TabControl_Selected(object sender, SelectionChangedEventArgs e)
		{
			// SelectionChanged bubbles up from nested selectors such as the list boxes; only a
			// newly added TabItem counts as a real tab change.
			if (e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] is TabItem)
			{
				Model.DeselectStaffAndDevice();
			}
		}

		private void Grid_MouseEnter(object sender, MouseEventArgs e)
		{
			LocationWithRolesModel location = ((Grid) sender).DataContext as LocationWithRolesModel;
			if (location != null)
			{
				foreach (LocationWithRolesModel locationWithRoles in Model.LocationsWithRoles)
				{
					// One location can fill several rows, so matching on both Id and TreeLevel
					// highlights every row of that location at that level.
					if (locationWithRoles.Location.Id == location.Location.Id &&
					    locationWithRoles.TreeLevel == location.TreeLevel)
					{
						locationWithRoles.IsHighlighted = true;
					}
				}
			}
		}

		private void Grid_MouseLeave(object sender, MouseEventArgs e)
		{
			LocationWithRolesModel location = ((Grid) sender).DataContext as LocationWithRolesModel;
			if (location != null)
			{
				foreach (LocationWithRolesModel locationWithRoles in Model.LocationsWithRoles)
				{
					if (locationWithRoles.Location.Id == location.Location.Id &&
					    locationWithRoles.TreeLevel == location.TreeLevel)
					{
						locationWithRoles.IsHighlighted = false;
					}
				}
			}
		}

		private DeviceWithUserModel lastClickedStaff;

		private void StaffCardDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The first click (ClickCount 1) stores the card's item, and the second click edits
			// that stored item rather than reading the sender again.
			if (e.ClickCount > 1)
			{
				if (lastClickedStaff != null)
				{
					Model.EditStaffCommand.Execute(lastClickedStaff);
					staffListbox.SelectedItem = lastClickedStaff;
				}
			}
			else
			{
				lastClickedStaff = ((Grid) sender).DataContext as DeviceWithUserModel;
			}
		}

		private void SearchStaffTextboxOnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.IsDown && e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.None)
			{
				if (searchHospitalStaffButton.Visibility == Visibility.Visible)
				{
					Model.SearchStaffCommand.Execute();
				}

				// Enter is marked handled even when the search button is hidden, so it never
				// reaches the text box or its parents.
				e.Handled = true;
			}
		}

		//Work around to be able to click on the thumb, the parent handles it...
		private void CatchMouseButtonUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		private void SearchDeviceTextboxOnPreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.IsDown && e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.None)
			{
				if (searchHospitalDevicesButton.Visibility == Visibility.Visible)
				{
					Model.SearchDeviceCommand.Execute();
				}

				e.Handled = true;
			}
		}

		private void MainView_OnLoaded(object sender, RoutedEventArgs e)
		{
			// The widest of the five buttons, rounded up, becomes the common width; for example,
			// widths 71.2 and 80.4 give 81 for every button.
			double width = System.Math.Ceiling(System.Math.Max(System.Math.Max(System.Math.Max(System.Math.Max(PrintButton.ActualWidth, ClearAllButton.ActualWidth),
				UndoButton.ActualWidth), SaveButton.ActualWidth), CancelButton.ActualWidth));

			SaveButton.Width = width;
			CancelButton.Width = width;
			UndoButton.Width = width;
			ClearAllButton.Width = width;
			PrintButton.Width = width;
		}

		private void StaffOrDeviceListbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var selectedItem = (sender as ListBox)?.SelectedValue;
			if (selectedItem is DeviceWithUserModel staff && Model.UserCanOnlyHandleItself)
			{
				// Drops any selection of staff belonging to another user, so only the logged-in
				// user's own entry stays selectable.
				if (staff?.User?.Id != Model.LoggedInUserId)
				{
					staffListbox.SelectedValue = null;
				}
			}
		}
		#endregion Instance
	}
}
