using System;
using System.Collections.Generic;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Events;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ascom.Unite.Presentation.Controls.OrganizationTreeView;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Repositories;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Events;
using Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Ascom.Unite.Presentation.Resources.Common;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using System.Resources;
using System.Web;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>
    ///     Interaction logic for DeviceAddress.xaml
    /// </summary>
    [ViewExport(RegionName = "DeviceContentRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class DeviceAddress
    {
        // resourcemanager instance
        private readonly ResourceManager resourceManager = new ResourceManager(
            "Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", typeof(DeviceAddress).Assembly);

        /// <summary>
        /// Not read or written anywhere in this class; -1 is the ListBox convention for "no
        /// selection".
        /// </summary>
        private int oldSelectionIndex = -1;

        /// <summary>
        ///     Initializes a new instance of the DeviceAddress class.
        /// </summary>
        public DeviceAddress()
        {
            InitializeComponent();
        }

        #region Properties
        /// <summary>
        ///     Gets or sets the DataContext for the view.
        /// </summary>
        [Import]
        public DeviceAddressViewModel ViewModel
        {
            get => DataContext as DeviceAddressViewModel;

            // The import setter subscribes a new handler to the view's CurrentChanged on every
            // assignment; the view is a shared MEF part, so a second assignment would leave two
            // handlers running.
            set
            {
                DataContext = value;
                value.DeviceAddressView.CurrentChanged += delegate (object sender, EventArgs args)
                {
                    // SelectedItems can hold more than one row while CurrentItem tracks just one,
                    // so the button state is computed over their union.
                    var selectedDeviceAddresses =
                        new List<DeviceAddressModel>(
                            datagridDeviceAddresses.SelectedItems.Cast<DeviceAddressModel>().NullAsEmpty());
                    // CurrentItem can be null when the view is empty or positioned before the
                    // first item; the null check below covers that.
                    var currentDeviceAddress = value.DeviceAddressView.CurrentItem;

                    // Check if the current in the list item is selected in the datagrid
                    // and if not, add it to the list.
                    if (currentDeviceAddress != null && !selectedDeviceAddresses.Contains<object>(currentDeviceAddress))
                    {
                        // The "as" cast yields null if the current item is not a
                        // DeviceAddressModel, and the permission lambda below would then throw on
                        // it.
                        selectedDeviceAddresses.Add(currentDeviceAddress as DeviceAddressModel);
                    }

                    // Disable the buttons when user don't have the permissions.
                    buttonDelete.IsEnabled = selectedDeviceAddresses.Any() && selectedDeviceAddresses.All(
                        da => ClaimsIdentitySessionManager.Current.User.HasAccessToModule(
                            da.DeviceTypeWithCategory.Category.Module.Id));
                    // Test messages go to exactly one row, and only when it has a User; any number
                    // of rows can be deleted if the user has access to every row's module.
                    buttonSendTestMessage.IsEnabled = selectedDeviceAddresses.Count == 1 && selectedDeviceAddresses.All(da => da.User != null);
                };
            }
        }
        #endregion

        #region Event handlers
        /// <summary>
        ///     Handle button click and Delete selected items. Does not handle Ok and Cancel.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ButtonDeleteClick(object sender, RoutedEventArgs e)
        {
            // This query is lazy and is enumerated once, when the confirmation text is built.
            var selectedDeviceAddresses = datagridDeviceAddresses.SelectedItems
                .Cast<DeviceAddressModel>()
                .Select(deviceAddress => deviceAddress.InputNumber);

            var builder = new StringBuilder();

            builder.AppendLine(resourceManager.GetStringSafe("DeviceAddress.Confirmation.DeleteNumber.StatementStart"));

            var counter = 0;

            // Numbers are joined with ", ", the separator coming before every item but the first:
            // three rows 100, 200, 300 give "100, 200, 300." on one line.
            foreach (var item in selectedDeviceAddresses)
            {
                builder.Append(counter++ == 0 ? string.Empty : ", ");
                builder.Append(item);
            }

            builder.Append(".");
            builder.AppendLine();
            builder.AppendLine(resourceManager.GetStringSafe("DeviceAddress.Confirmation.DeleteNumber.StatementEnd"));

            // Title, body and question are passed as text, or as delegates producing text; only a
            // result of true deletes, so cancel or close (false or null) does nothing.
            CommonDialogHelpers.ShowConfirmationDialog(
                 resourceManager,
                 "DeviceAddress.Confirmation.DeleteNumber.Title",
                 builder.ToString,
                 resourceManager.GetStringSafe("DeviceAddress.Confirmation.DeleteNumber.Question").ToString,
                 result =>
                 {
                     if (result == true)
                     {
                         // SelectedItems is read again when the dialog closes, not captured when
                         // it opened, so the rows deleted are whatever is selected at that moment.
                         ViewModel.DeleteCommand.Execute(datagridDeviceAddresses.SelectedItems.Cast<DeviceAddressModel>());
                     }
                 });
        }


        /// <summary>
        ///     Handle selection changed.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ListOrganizationsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }


        /// <summary>
        ///     Handle button click. Does not handle Ok and Cancel.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ButtonEditClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        ///     Update ViewModel when the user interacts with textbox
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void TextBoxKeyUp(object sender, KeyEventArgs e)
        {
            // The pattern is pushed on every key, so the view model sees each edit, not only
            // Enter.
            ViewModel.NumberPattern = textboxNumberPlan.Text;
            // Enter adds only while the Add button is enabled, so it follows the same rule as the
            // button's bound command.
            if (e.Key == Key.Return && buttonAdd.IsEnabled)
            {
                ViewModel.AddCommand.Execute();
            }
        }

        /// <summary>
        ///     Sends a test message to the selected device addresses.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void ButtonSendTestMessage_OnClick(object sender, RoutedEventArgs e)
        {
            // The button is enabled only with exactly one selected row that has a User, so in
            // practice one item is passed.
            ViewModel.SendTestMessageCommand.Execute(datagridDeviceAddresses.SelectedItems.Cast<DeviceAddressModel>());
        }

        /// <summary>
        ///     Handle key up in the device id textbox.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void TextboxDeviceId_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        ///     Handle organization filter selection changed.
        /// </summary>
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Event arguments associated with this event.</param>
        private void FilterOrgs_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        #endregion
    }
}
