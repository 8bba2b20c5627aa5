/*
 * Contract for the application shell. Initialize hands it the facade and three content controls,
 * and the shell then drives navigation between views, login and logout, close confirmation, and
 * the information, confirmation, selector, print and export dialogs. Callers can register async
 * close actions that each yield a bool and clear them again. ShellClicked is raised through
 * InvokeShellClicked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Assign.ApplicationParts.DeviceBadgeSelector;
using Ascom.Unite.Assign.ApplicationParts.InformationDialog;
using Ascom.Unite.Assign.ApplicationParts.StaffOverview;
using Ascom.Unite.Assign.ApplicationParts.StaffSelector;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Commands;

namespace Ascom.Unite.Assign
{
   public interface IShellViewModel
   {
      /// <summary>
      /// Takes the facade plus the main, navigation and footer content controls the shell works
      /// with.
      /// </summary>
      void Initialize(IUniteFacade uniteFacade, ContentControl mainAreaIn, ContentControl navigationAreaIn, ContentControl footerAreaIn);

      OrganizationModel CurrentUnit { get; }

      History History { get; }

      DelegateCommand OpenHistoryCommand { get; }

      bool ConfirmCloseRequired { get; }

      /// <summary>
      /// Each action is an async callback returning a bool; ClearCloseActions removes every
      /// registered one.
      /// </summary>
      void AddCloseAction(Func<Task<bool>> action);

      void ClearCloseActions();


      event EventHandler ShellClicked;

      /// <summary>
      /// Other classes cannot raise an interface event directly, so this method lets them trigger
      /// ShellClicked.
      /// </summary>
      void InvokeShellClicked();


      //
      // Login & authentication methods
      //

      void Login();

      /// <summary>
      /// Returns the user's answer as a Confirmation, the same type ShowConfirmationDialog yields.
      /// </summary>
      Task<Confirmation> ConfirmLogoutAndRestart();


      Task<Confirmation> ConfirmClose();


      //
      // Dialogs methods
      //

      void ShowInformationDialog(string title, string message, FeedbackKind kind, double? width = null, double? height = null);

      /// <summary>
      /// Overload that adds a dialog style; width and height stay optional nullable sizes.
      /// </summary>
      void ShowInformationDialog(InformationDialog.DialogStyle style, string title, string message, FeedbackKind kind, double? width = null, double? height = null);


      /// <summary>
      /// The accept, cancel and decline labels are optional; unlike ConfirmClose, the Confirmation
      /// comes back synchronously.
      /// </summary>
      Confirmation ShowConfirmationDialog(string title, string message, string question, FeedbackKind kind, string acceptLabel = null, string cancelLabel = null, string declineLabel = null, double? width = null, double? height = null);


      //
      // Navigation methods
      //

      void GoToMain();

      void GoToOrganizationSelection();

      void GoToActivationStressTest();


      void GoToAssignmentsLoading(OrganizationWithParentLightModel currentUnit);


      void CancelOrganizationSelection();


      void GoToBlankMainView();


      //
      // Special scenarios methods
      //

      void ShowSystemError(Exception error);

      //
      // Special dialogs methods
      //

      SelectDeviceBadgeViewModel ShowDeviceAndBadgeSelectorDialog(DeviceWithUserModel selectedUser, IReadOnlyList<DeviceWithUserModel> devicesWithUsers, bool requirePhoneSelected);

      StaffOverviewViewModel ShowStaffOverviewDialog(IReadOnlyList<DeviceWithUserModel> staff);

      SelectStaffViewModel ShowSelectStaffDialog(IReadOnlyList<DeviceWithUserModel> staff, string header = null, int? selectedUserId = null);

      void ShowPrintDialog(ExportInformationModel informationModel);

      void ShowExcelExportDialog(ExportInformationModel informationModel);

      //
      // About
      //

      void OpenSystemStatusWindow();

      void OpenAboutDialog();

      //
      // Help
      //

      void OpenHelpWindow();

      void CloseHelpWindow();

      //
      // State
      //
      void OnMainWindowStateChanged(WindowState windowState);
   }
}
