/*
 * Holds the state behind the device and badge dialog. It loads the organization's badges and then
 * its devices into observable lists, each headed by a "none" placeholder. PrepareDevicesAndBadges
 * copies the current assignments onto those entries, then decides which selectors, warnings and OK
 * button to show from the edited user's personal device and badge. Changing the selected device or
 * the typed text recomputes ErrorMessage and then EnableOk from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.Models;
using Ascom.Unite.Assign.LocalizedResources;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts;
using Microsoft.Practices.ServiceLocation;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Ascom.Unite.UtilityLibrary.Functional;

namespace Ascom.Unite.Assign.ApplicationParts.DeviceBadgeSelector
{
  public class SelectDeviceBadgeViewModel : ViewModelBase
  {
    /// <summary>
    /// True when the session lacks a service claim whose value starts with AssignEveryOne. It is
    /// only set outside design mode, and UpdateErrorMessage uses it to limit the user to phones
    /// assigned to themselves or marked device-only.
    /// </summary>
    private readonly bool UserCanOnlyHandleItself;
    private readonly int LoggedInUserId;

    private DeviceAddressModel selectedDevice;
    private RtlsBadgeModel selectedBadge;
    
    private bool showDeviceSelector;
    private bool showBadgeSelector;
    
    private bool noBadges;
    private bool noDevices;

    private bool showOk;
    private bool enableOk;

    private bool deviceSelectionRequired;
    private UserModel user;

    private string deviceText;
    private string errorMessage;
    private string callId;

    private DeviceWithUserModel originalModel;
    private string badgeId;

    /// <summary>
    /// Placeholders with Id -1 put at the head of each list to stand for choosing nothing;
    /// SelectedDeviceIsNone and SelectedBadgeIsNone match them by that Id, while other checks
    /// compare against these exact instances.
    /// </summary>
    private readonly DeviceWithUserModel _noneDevice = new DeviceWithUserModel(new DeviceAddressModel { Id = -1, User = new UserModel { CallId = Strings.NONE }});
    private readonly DeviceWithUserModel _noneBadge = new DeviceWithUserModel(new RtlsBadgeModel { Id = -1, BadgeId = Strings.NONE });

    private string headerMessage;

    /// <summary>
    /// Starts true, so closing the dialog without OK, Not now or Cancel still reads as canceled.
    /// </summary>
    public bool WasCanceled { get; set; } = true;

    public SelectDeviceBadgeViewModel()
    {
      Devices = new ObservableCollection<DeviceWithUserModel>();
      Badges = new ObservableCollection<DeviceWithUserModel>();

      if (!InDesignMode)
      {
        LoggedInUserId = ClaimsIdentitySessionManager.Current.UserId;
        UserCanOnlyHandleItself = !ClaimsIdentitySessionManager.Current.User.ClaimsIdentity.Claims.Any(item => item.Type == "urn:claim:unite/service" &&
                                                                                                                item.Value.StartsWith("AssignEveryOne"));
      }

      // using dummy data for a graphical preview in XAML
      if (InDesignMode)
      {
        Devices.AddRange(new[]
        {
          new DeviceWithUserModel(new DeviceAddressModel { Id = 1, CallId = "100", Kind = DeviceAddressKindModel.Personal, User = new UserModel { Id = 1, CallId = "100", IsHidden = true }}),
          new DeviceWithUserModel(new DeviceAddressModel { Id = 2, CallId = "101", Kind = DeviceAddressKindModel.Personal, User = new UserModel { Id = 2, CallId = "101", IsHidden = true }}),
          new DeviceWithUserModel(new DeviceAddressModel { Id = 3, CallId = "102", Kind = DeviceAddressKindModel.Personal, User = new UserModel { Id = 3, CallId = "102", IsHidden = true }}),
          new DeviceWithUserModel(new DeviceAddressModel { Id = 4, CallId = "103", Kind = DeviceAddressKindModel.Personal, User = new UserModel { Id = 4, CallId = "103", IsHidden = true }}),
          new DeviceWithUserModel(new DeviceAddressModel { Id = 5, CallId = "104", Kind = DeviceAddressKindModel.Personal, User = new UserModel { Id = 5, CallId = "104", IsHidden = true }})
        });

        Badges.AddRange(new[]
        {
          new DeviceWithUserModel(new RtlsBadgeModel { Id = 1, BadgeId = "HDSSD7676GH7889" }),
          new DeviceWithUserModel(new RtlsBadgeModel { Id = 2, BadgeId = "LKJSDH7654HJ912" }),
          new DeviceWithUserModel(new RtlsBadgeModel { Id = 3, BadgeId = "JDSLKJ3871BN093" }),
          new DeviceWithUserModel(new RtlsBadgeModel { Id = 4, BadgeId = "IKLSKD1538HB743" }),
          new DeviceWithUserModel(new RtlsBadgeModel { Id = 5, BadgeId = "ABCVOP4452OY287" })
        });
          
        User = new UserModel
        {
         Id = 1,
         FirstName = "Anna",
         LastName = "Example",
         Initials = "AE",
         Timestamp = new byte[] { 0, 0, 0, 0, 0, 0, 0x65, 0x95 },
         CompetenceTitle = new CompetenceTitleModel { Level = 1, Name = "Regular Nurse", Abbreviation = "RN" }
        };
        ShowOk = true;
        ShowBadgeSelector = true;
        ShowDeviceSelector = true;
        NoBadges = false;
        NoDevices = false;
        SelectedDevice = Devices[0].Device;
        DeviceText = "100";
        ErrorMessage = "The phone number is not valid!";
        DeviceSelectionRequired = true;
      }
    }

    /// <summary>
    /// Declared async void, so it returns to the caller at its first incomplete await; badges load
    /// fully before devices start. Loader failures arrive as InitializeViewModelException carrying
    /// a unit-specific message; any other exception gets the generic load-fail message; both are
    /// logged, shown and followed by a return to the main view.
    /// </summary>
    public override async void Initialize(IShellViewModel svm, Ascom.Unite.Assign.Data.IUniteFacade facade)
    {
      base.Initialize(svm, facade);

      try
      {
        await LoadBadges();
        await LoadDevices();
      }       
      catch (InitializeViewModelException e)
      {
        this.ShellViewModel.History.AddException(e.InnerException, e.ViewName, e.MethodName);

        this.ShellViewModel.ShowInformationDialog(Strings.MainView_LoadFail_Title, e.Message, FeedbackKind.Error);

        this.ShellViewModel.GoToMain();
      }
      catch (Exception ex)
      {
        this.ShellViewModel.History.AddException(ex, "SelectDeviceBadgeDialog", "Initialize");

        this.ShellViewModel.ShowInformationDialog(Strings.MainView_LoadFail_Title, Strings.MainView_LoadFail_Message, FeedbackKind.Error);

        this.ShellViewModel.GoToMain();
      }
    }

    public override void Unload()
    {
      base.Unload();
    }

    public ObservableCollection<DeviceWithUserModel> Devices { get; }
    public ObservableCollection<DeviceWithUserModel> Badges { get; }

    public DeviceAddressModel SelectedDevice
    {
      get => selectedDevice;

      set
      {
        SetProperty(ref selectedDevice, value);

        // The error must be recomputed before the OK state, because UpdateAcceptButtonState reads
        // the errorMessage field that UpdateErrorMessage sets.
        UpdateErrorMessage();
        UpdateAcceptButtonState();
      }
    }

    public RtlsBadgeModel SelectedBadge
    {
      get => selectedBadge;

      set { SetProperty(ref selectedBadge, value); }
    }

    public bool ShowDeviceSelector
    {
      get => showDeviceSelector;
      set { SetProperty(ref showDeviceSelector, value); }
    }

    public bool ShowBadgeSelector
    {
      get => showBadgeSelector;
      set { SetProperty(ref showBadgeSelector, value); }
    }

    public bool NoBadges
    {
      get => noBadges;
      set => SetProperty(ref noBadges, value);
    }

    public bool NoDevices
    {
      get => noDevices;
      set => SetProperty(ref noDevices, value);
    }

    public bool ShowOk
    {
      get => showOk;
      set => SetProperty(ref showOk, value);
    }
    
    public bool EnableOk
    {
      get => enableOk;
      set => SetProperty(ref enableOk, value);
    }

    public bool DeviceSelectionRequired
    {
      get => deviceSelectionRequired;
      set => SetProperty(ref deviceSelectionRequired, value);
    }

    public UserModel User
    {
      get => user;
      set => SetProperty(ref user, value);
    }

    public string DeviceText
    {
      get => deviceText;

      set
      {
        SetProperty(ref deviceText, value);

        UpdateErrorMessage();
        UpdateAcceptButtonState();
      }
    }

    public string ErrorMessage
    {
      get => errorMessage;
      set => SetProperty(ref errorMessage, value);
    }
    
    public string CallId
    {
      get => callId;
      set => SetProperty(ref callId, value);
    }

    public DeviceWithUserModel OriginalModel
    {
      get => originalModel;
      private set => SetProperty(ref originalModel, value);
    }

    public string BadgeId
    {
      get => badgeId;
      set => SetProperty(ref badgeId, value);
    }

    /// <summary>
    /// Matched by Id, so any device with Id -1 counts as none, not just the placeholder instance;
    /// null counts as none too.
    /// </summary>
    public bool SelectedDeviceIsNone => SelectedDevice == null || SelectedDevice.Id == _noneDevice.Device.Id;

    public bool SelectedBadgeIsNone => SelectedBadge == null || SelectedBadge.Id == _noneBadge.Badge.Id;

    public string HeaderMessage
    {
      get => headerMessage;
      set => SetProperty(ref headerMessage, value);
    }

    /// <summary>
    /// Works on whatever Devices and Badges hold at call time. It copies each entry's assigned user
    /// from the supplied list, matching by device or badge Id, then selects the user's current
    /// device and badge and finally sets the OK state.
    /// </summary>
    public void PrepareDevicesAndBadges(DeviceWithUserModel selectedUser, IReadOnlyList<DeviceWithUserModel> devicesWithUsersAndBadges, bool requireDeviceSelection)
    {
      DeviceSelectionRequired = requireDeviceSelection;

      // Reference comparison against the placeholder, so an empty list or one holding only the
      // placeholder yields false.
      var atLeastOneDeviceAvailable = Devices.Any(device => device != _noneDevice);
      var atLeastOneBadgeAvailable = Badges.Any(badge => badge != _noneBadge);

      // A user with a personal badge gets no badge selector; the device selector is hidden for a
      // personal device or when the user may use a shared extension.
      ShowBadgeSelector = !selectedUser.IsPersonalBadge;
      ShowDeviceSelector = !selectedUser.IsPersonalDevice && !selectedUser.UserMayUseSharedExtension;

      NoDevices = !atLeastOneDeviceAvailable && !selectedUser.IsPersonalDevice;
      NoBadges = !atLeastOneBadgeAvailable && !selectedUser.IsPersonalBadge;

      // Example: a user with a personal device and no personal badge, with two real badges loaded,
      // gets ShowDeviceSelector false and ShowBadgeSelector true, so ShowOk is true. With no real
      // badges, ShowOk is false and NoBadges is true.
      ShowOk = (ShowDeviceSelector && atLeastOneDeviceAvailable) || (ShowBadgeSelector && atLeastOneBadgeAvailable);

      if (ShowDeviceSelector)
      {
        foreach (DeviceWithUserModel device in Devices.Except(Seq.One(_noneDevice)))
        {
          var assignedDevice = devicesWithUsersAndBadges
              .FirstOrDefault(dwu => dwu.Device?.Id == device.Device.Id);

          if (assignedDevice?.User != null)
          {
            device.User = assignedDevice.User;
          }
        }
      }

      if (ShowBadgeSelector)
      {
        foreach (DeviceWithUserModel badge in Badges.Except(Seq.One(_noneBadge)))
        {
          var assignedBadge = devicesWithUsersAndBadges
            .FirstOrDefault(dwu => dwu.Badge?.Id == badge.Badge.Id);

          if (assignedBadge?.User != null)
          {
            badge.User = assignedBadge.User;
          }
        }
      }

      // A personal device is taken as is; otherwise the instance from Devices with the same Id is
      // selected, or null when none matches. Setting it runs validation.
      SelectedDevice = selectedUser.IsPersonalDevice
        ? selectedUser.Device
        : Devices.FirstOrDefault(d => d.Device.Id == selectedUser.Device?.Id)?.Device;

      SelectedBadge = selectedUser.Badge;
      User = selectedUser.User;
      OriginalModel = selectedUser;
      CallId = selectedUser.CallId;
      BadgeId = selectedUser.BadgeId;
      HeaderMessage = String.Format(Strings.DeviceBadgeSelector_PhoneRequired_Header, selectedUser?.User?.FirstName ?? String.Empty);
      // Overrides any message the SelectedDevice setter produced above, so the dialog opens
      // without an error; UpdateAcceptButtonState then evaluates OK with the message cleared.
      ErrorMessage = null;

      UpdateAcceptButtonState();
    }

    private async System.Threading.Tasks.Task LoadDevices()
    {
      try
      {
        // The placeholder is added before the remote call, so it is present even if the call
        // fails; LoadBadges does the same.
        Devices.Add(_noneDevice);

        var devices = await UniteFacade.DeviceAddresses.GetFunctionalAndSharedWithDeviceExtensionDeviceAddressesByOrganization(this.ShellViewModel.CurrentUnit.Id);

        if (DeviceWithUserModel.AllowDeviceLessAssignments)
        {
          devices = devices.Where(d => d.Kind != DeviceAddressKindModel.DeviceLess);
        }

        Devices.AddRange(devices
          .OrderBy(d => d.User.CallId, new NaturalSortComparer())
          .Select(d => new DeviceWithUserModel(d)));
      }
      catch(Exception e)
      {        
        // Wraps any failure with view and method names and a message built from two resource
        // strings, formatted with the current unit's name; Initialize catches it.
        throw new InitializeViewModelException("SelectDeviceBadgeDialog", "LoadDevices", String.Format(Strings.Common_Dialog_Configuration_Error + Environment.NewLine
                                                                                      + Strings.DeviceBadgeSelector_LoadDevices_Fail_Message, this.ShellViewModel.CurrentUnit.Name), e);
      }
    }

    private async System.Threading.Tasks.Task LoadBadges()
    {
      try
      {
        Badges.Add(_noneBadge);

        var badges = await UniteFacade.RtlsBadges.GetRtlsBadgesByOrganization(this.ShellViewModel.CurrentUnit.Id);

        Badges.AddRange(badges
          .OrderBy(b => b.BadgeId)
          .Select(b => new DeviceWithUserModel(b)));
      }
      catch(Exception e)
      {        
        throw new InitializeViewModelException("SelectDeviceBadgeDialog", "LoadBadges", String.Format(Strings.Common_Dialog_Configuration_Error + Environment.NewLine
                                                                                      + Strings.DeviceBadgeSelector_LoadBadges_Fail_Message, this.ShellViewModel.CurrentUnit.Name), e);
      }
    }

    /// <summary>
    /// Chooses ErrorMessage from the selection and the typed text. With no real device selected, a
    /// required selection gets the no-phone message when DeviceText is empty and the invalid-phone
    /// message otherwise. When selection is not required, only text other than empty or NONE is an
    /// error.
    /// </summary>
    private void UpdateErrorMessage()
    {
      // Looked up by Id so that the entry carrying the assigned user is used, which may be a
      // different instance from selectedDevice.
      var selectedAssignedDevice = Devices.FirstOrDefault(d => d.Device.Id == selectedDevice?.Id);

      if (selectedDevice == null || selectedDevice == _noneDevice.Device)
      {
        if (deviceSelectionRequired)
        {
          ErrorMessage = DeviceText.IsNullOrEmpty() ? Strings.DeviceBadgeSelector_NoPhoneSelected_Message : Strings.DeviceBadgeSelector_InvalidPhoneSelected_Message;
        }
        else if (DeviceText.IsNullOrEmpty() || DeviceText == Strings.NONE)
        {
          ErrorMessage = null;
        }
        else
        {
          ErrorMessage = Strings.DeviceBadgeSelector_InvalidPhoneSelected_Message;
        }
      }
      else if (UserCanOnlyHandleItself && !(selectedAssignedDevice?.IsDeviceOnly ?? false) && selectedAssignedDevice?.User?.Id != LoggedInUserId)
      {
        // Reached for restricted users when the entry is not device-only and its user differs from
        // the logged-in one: logged-in Id 7 with device user Id 9 gives this message. A device
        // absent from Devices also lands here, since both null-propagating checks then pass.
        ErrorMessage = Strings.DeviceBadgeSelector_SelectedPhoneIsInUse_Message;
      }
      else
      {
        ErrorMessage = null;
      }
    }

    private void UpdateAcceptButtonState()
    {
      // OK needs no error, plus either a real device selected or no selection required: when not
      // required, with the placeholder selected and no error, it is true.
      EnableOk = errorMessage.IsNullOrEmpty() && (!(selectedDevice == null || selectedDevice == _noneDevice.Device) || !deviceSelectionRequired);
    }
  }
}
