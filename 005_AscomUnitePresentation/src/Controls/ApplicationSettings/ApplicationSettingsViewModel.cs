/*
 * Drives a WPF settings editor: it loads a left menu of categories and one current category
 * through command-facade queries, filters the category's settings by a visibility string, and
 * saves, cancels, or resets them to previous or default values. Which Initialize method runs picks
 * the mode: plain application settings, messaging-group overrides laid over default rows, or
 * integration overrides laid over default rows. Each row of an object-array setting is edited in a
 * child view and view model shown as a dialog. The parent and child are linked through
 * parentViewModel, objectView, objectSettingsNotification and reloadCategoryOnDialogClosed.
 * Publish-subscribe notifications from other originators reload the menu, reload categories, or
 * step back from a deleted category, and a navigation history keeps the categories visited with
 * their visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using AutoMapper;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Resources;
using Ascom.Unite.Presentation.Models;
using Ascom.Unite.Presentation.Views;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands.ApplicationSettings;
using static Ascom.Unite.Services.Commands.Commands.ApplicationSettings.ApplicationSettingCommonParts;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using Microsoft.Win32;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.Controls.ApplicationSettings
{
    /// <summary>
    /// Derives from Prism's BindableBase, so every SetProperty call below raises PropertyChanged
    /// for the bound view only when the value differs.
    /// </summary>
    public class ApplicationSettingsViewModel : BindableBase
    {
        /// <summary>
        /// Starts as the platform application identifier. Initialize, InitializeSingleCategory and
        /// InitializeIntegrationSettings replace it, while InitializeGroupSettings keeps whatever
        /// is already set. LoadMenu queries with it and the child dialog inherits it.
        /// </summary>
        private Guid appId = Constants.PlatformApplicationIdentifierGuid;
        /// <summary>
        /// Holds only the part of the visibility string before the first '+'. FilterPredicate
        /// compares settings against it, and backward and forward navigation overwrite it through
        /// an out parameter.
        /// </summary>
        private string visibility;
        private string viewHeader;

        /// <summary>
        /// Records this view model's state with its visibility on each navigation. Clear disposes
        /// it, and the Backward and Forward commands read it for CanExecute.
        /// </summary>
        private readonly ApplicationSettingsNavigationHistory navigationHistory = new ApplicationSettingsNavigationHistory();

        /// <summary>
        /// Filled by LoadMenu or LoadGroupSettingsMenu, which clear it first. FindMenuParentHeader,
        /// MenuHasCategory and SelectMenuItem walk it recursively through Children.
        /// </summary>
        public ObservableCollection<ApplicationSettingMenuItem> LeftMenu { get; } = new ObservableCollection<ApplicationSettingMenuItem>();

        private ApplicationSettingCategoryModel category;

        /// <summary>
        /// In a parent, this is the category of the object currently open in the child dialog.
        /// OnDialogClosing reads its HasChanges and FactoryResetMode, and OnDialogClosed sets it
        /// back to null.
        /// </summary>
        private ApplicationSettingCategoryModel objectCategory;
        /// <summary>
        /// In a parent, this is the object-array setting whose row is open. In a child it arrives
        /// through Initialize, and when it is not null, ActivateAction saves through ActivateObject
        /// and FactoryAction turns on factory-reset mode.
        /// </summary>
        private ApplicationSettingModel objectArraySetting;
        /// <summary>
        /// The ExpandoObject row being edited. It is the same instance held in the owning setting's
        /// ObjectList, so ActivateObject writes into that list directly. IsDialog is derived from
        /// whether it is null.
        /// </summary>
        private ExpandoObject currentObject;
        private ApplicationSettingsView objectView;
        /// <summary>
        /// Set only on a child view model. HandleNofication uses a non-null value to tell a child
        /// from a top-level view, and the child writes reloadCategoryOnDialogClosed and
        /// objectSettingsNotification on the parent through it.
        /// </summary>
        private ApplicationSettingsViewModel parentViewModel;
        /// <summary>
        /// A notification that arrived for an open child dialog is parked here, and OnDialogClosed
        /// handles it again once the dialog has closed.
        /// </summary>
        private SettingsNotification objectSettingsNotification;

        /// <summary>
        /// Set once by PublishSubscribe so repeated Initialize calls on the same instance do not
        /// add duplicate subscriptions.
        /// </summary>
        private bool pubSubActivated;
        /// <summary>
        /// Written by the child: true after ActivateObject saves, false after CancelAction closes
        /// the dialog. OnDialogClosed reads it to decide whether to reload the current category.
        /// </summary>
        private bool reloadCategoryOnDialogClosed;

        /// <summary>
        /// Sent with every category query, so the server also returns the group's override rows,
        /// which LoadCategory folds into the default rows.
        /// </summary>
        private int? messagingGroup_Id;
        private bool groupedSettingsMode;
        private bool defaultSettingGroupMode;

        private int? integration_Id;
        private bool integrationSettingsMode;
        /// <summary>
        /// Maps a setting key to the default row's DbValue, captured by LoadCategory before an
        /// integration override replaces it. ActivateAction turns any setting whose value equals
        /// this default back into a delete of the override.
        /// </summary>
        private readonly Dictionary<string, string> defaultIntegrationSettings = new Dictionary<string, string>();

        /// <summary>
        /// Outside the designer it only creates the commands, so in design mode the commands stay
        /// null. In the designer it builds a sample menu and a category holding one example of each
        /// setting kind.
        /// </summary>
        public ApplicationSettingsViewModel()
        {
            if (!InDesignMode)
            {
                // CanExecute reads navigationHistory, so anything that changes the history must
                // call RaiseCanExecuteChanged, as Clear does, for the buttons to update.
                BackwardNavigateCommand = new DelegateCommand(() => BackwardNavigateAction(), () => navigationHistory.CanNavigateBackward);
                ForwardNavigateCommand = new DelegateCommand(() => ForwardNavigateAction(), () => navigationHistory.CanNavigateForward);
                // The async lambdas compile to async void delegates: Execute returns at the first
                // await, and navigation finishes later.
                MenuNavigateCommand = new DelegateCommand<ApplicationSettingMenuItem>(async (menuItem) => await MenuNavigateAction(menuItem));
                LinkNavigateCommand = new DelegateCommand<ApplicationSettingModel>(async (item) => await LinkNavigateAction(item));
                ClearSettingCommand = new DelegateCommand<ApplicationSettingModel>((item) => ClearSettingAction(item));
                FileUploadCommand = new DelegateCommand<ApplicationSettingModel>((item) => FileUploadAction(item));
                ObjectNavigateCommand = new DelegateCommand<ExpandoObject>(async (item) => await ObjectNavigateAction(item));
                AddObjectCommand = new DelegateCommand<ApplicationSettingModel>(async (item) => await AddObjectAction(item));
                ActivateCommand = new DelegateCommand(async () => await ActivateAction());
                CancelCommand = new DelegateCommand(async () => await CancelAction());
                PreviousCommand = new DelegateCommand(() => PreviousAction());
                FactoryCommand = new DelegateCommand(async () => FactoryAction());
            }

            if (InDesignMode)
            {
                ViewHeader = "View Header";

                var common = new ApplicationSettingMenuItem { Header = "Common", Description = "Common help text" };
                common.Children.AddRange(new[]
                {
                    new ApplicationSettingMenuItem { Header = "High availability", Description = "Settings for running on many nodes.", CategoryKey = "ha" },
                    new ApplicationSettingMenuItem { Header = "OAP", Description = "Settings for websocket (WS) interface.", CategoryKey = "oap" },
                    new ApplicationSettingMenuItem { Header = "Shared", Description = "Shared settings.", CategoryKey = "shared" },
                    new ApplicationSettingMenuItem { Header = "Device Management", Description = "Set up device management communication.", CategoryKey = "pmserver" }
                });
                LeftMenu.Add(common);

                var wsInterface = new ApplicationSettingMenuItem { Header = "WS Interface", Description = "Settings for websocket (WS) interface." };
                wsInterface.Children.AddRange(new[]
                {
                    new ApplicationSettingMenuItem { Header = "WS System", Description = "Settings for websocket (WS) interface.", CategoryKey = "wscsi" },
                    new ApplicationSettingMenuItem { Header = "WS Message Distribution", Description = "Settings for websocket (WS) interface.", CategoryKey = "wscsi_dist" },
                    new ApplicationSettingMenuItem { Header = "Bad menu item", Description = "For test", CategoryKey = "wscsi.dist" }
                });
                LeftMenu.Add(wsInterface);

                // Maps stored integer strings to display labels for the two Enum sample settings.
                Dictionary<string,string> enumeration = new Dictionary<string, string>
                {
                    {"0", "Zero"},
                    {"1", "One"},
                    {"2", "Two"},
                };

                category = new ApplicationSettingCategoryModel { Header = "Category 1", Description = "Category description" };

                // Each sample row carries linktext and id, the two keys that object-array code
                // reads.
                var dynamicSettings = new ObservableCollection<ExpandoObject>();
                for (int i = 1; i < 4; i++)
                {
                    dynamic d = new ExpandoObject();
                    d.linktext = "Link " + i;
                    d.id = string.Empty + i;
                    dynamicSettings.Add(d);
                }

                var stringArrayItems = new ObservableCollection<ApplicationSettingModel.StringArrayItem>();
                for (int i = 1; i < 4; i++)
                {
                    var item = new ApplicationSettingModel.StringArrayItem { Text = "Text " + i, Id = string.Empty + i };
                    stringArrayItems.Add(item);
                }
                // A StringArray value is JSON of objects with Text and Id, while the CheckBoxArray
                // value below is a JSON array of only the checked labels.
                string stringArrayItemsString = JsonConvert.SerializeObject(stringArrayItems);

                var checkBoxArrayItems = new ObservableCollection<ApplicationSettingModel.CheckBoxArrayItem>();
                for (int i = 1; i < 4; i++)
                {
                    var item = new ApplicationSettingModel.CheckBoxArrayItem { Label = "Label " + i, IsChecked = true };
                    checkBoxArrayItems.Add(item);
                }
                string checkBoxArrayItemsString = JsonConvert.SerializeObject(checkBoxArrayItems.Select(item => item.Label).ToArray());

                var stringItems = new ObservableCollection<string>();
                for (int i = 1; i < 4; i++)
                {
                    stringItems.Add($"Text {i}");
                }
                string simpleStringArrayItemsString = JsonConvert.SerializeObject(stringItems);

                string sixLineText = "Line 1\r\nLine 2\r\nLine 3\r\nLine 4\r\nLine 5\r\nLine 6";

                category.Settings.AddRange(new[]
                {
                    new ApplicationSettingModel
                    {
                        GroupHeader = "Editable settings group",
                        SortOrder = 10,
                        ReadOnly = false,
                        SettingKey = "Bool",
                        BoolValue = true,
                        Description = "Bool value",
                        HelpText = "Bool value help",
                        DefaultValue = "False",
                        PreviousValue = "False",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 20,
                        ReadOnly = false,
                        SettingKey = "Int",
                        IntValue = 1,
                        Description = "Int value",
                        HelpText = "Int value help",
                        DefaultValue = "0",
                        PreviousValue = "2",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 30,
                        ReadOnly = false,
                        SettingKey = "String",
                        StringValue = "string1",
                        Description = "String value",
                        HelpText = "String value help",
                        DefaultValue = "string",
                        PreviousValue = "string0",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 30,
                        ReadOnly = false,
                        SettingKey = "String",
                        StringValue = "string1",
                        Description = "String value no help text",
                        DefaultValue = "string",
                        PreviousValue = "string0",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 40,
                        ReadOnly = false,
                        SettingKey = "DateTime",
                        DateTimeValue = new DateTime(2018, 11, 7),
                        EditString = "2018-11-07",
                        Description = "DateTime value",
                        HelpText = "DateTime value help",
                        DefaultValue = "1956-11-10",
                        PreviousValue = "2018-11-06",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 50,
                        ReadOnly = false,
                        SettingKey = "TimeSpan",
                        TimeSpanValue = TimeSpan.FromHours(2.0),
                        Description = "TimeSpan value",
                        HelpText = "TimeSpan value help",
                        DefaultValue = "1:00",
                        PreviousValue = "0:30",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 60,
                        ReadOnly = false,
                        SettingKey = "Enum",
                        IntValue = 1,
                        Description = "Enum value",
                        HelpText = "Enum value help",
                        DefaultValue = "0",
                        PreviousValue = "3",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.Integer,
                        EnumConstraintSpecification = enumeration,
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 70,
                        ReadOnly = false,
                        SettingKey = "Password",
                        StringValue = "password",
                        Description = "Password value",
                        HelpText = "Password value help",
                        DefaultValue = "changeme",
                        PreviousValue = "password0",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.Password,
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 80,
                        ReadOnly = false,
                        SettingKey = "JsonStringArray",
                        StringValue = simpleStringArrayItemsString,
                        Description = "Json string array",
                        HelpText = "Json string array help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.RegularExpressionStringList,
                        JsonStringArrayList = stringItems,
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 85,
                        ReadOnly = false,
                        SettingKey = "Multiline",
                        StringValue = sixLineText,
                        Description = "Multiline",
                        HelpText = "Multiline help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.Multiline,
                        MultilineConstraintSpecification = new MultilineConstraint { NumberOfLines = 5 }
                    },

                    new ApplicationSettingModel
                    {
                        GroupHeader = "Read only settings group",
                        SortOrder = 110,
                        ReadOnly = true,
                        SettingKey = "Bool",
                        BoolValue = true,
                        Description = "Bool readonly value",
                        HelpText = "Bool readonly value help",
                        DefaultValue = "False",
                        PreviousValue = "False",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 120,
                        ReadOnly = true,
                        SettingKey = "Int",
                        IntValue = 1,
                        Description = "Int readonly value",
                        HelpText = "Int readonly value help",
                        DefaultValue = "0",
                        PreviousValue = "2",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 130,
                        ReadOnly = true,
                        SettingKey = "String",
                        StringValue = "string1",
                        Description = "String readonly value",
                        HelpText = "String readonly value help",
                        DefaultValue = "string",
                        PreviousValue = "string0",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 140,
                        ReadOnly = true,
                        SettingKey = "DateTime",
                        DateTimeValue = new DateTime(2018, 11, 7),
                        Description = "DateTime readonly value",
                        HelpText = "DateTime readonly value help",
                        DefaultValue = "1956-11-10",
                        PreviousValue = "2018-11-06",
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 150,
                        ReadOnly = true,
                        SettingKey = "TimeSpan",
                        TimeSpanValue = TimeSpan.FromHours(2.0),
                        Description = "TimeSpan readonly value",
                        HelpText = "TimeSpan readonly value help",
                        DefaultValue = "1:00",
                        PreviousValue = "0:30"
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 155,
                        ReadOnly = true,
                        SettingKey = "Enum",
                        IntValue = 1,
                        Description = "Enum readonly value",
                        HelpText = "Enum value help",
                        DefaultValue = "0",
                        PreviousValue = "3",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.Integer,
                        EnumConstraintSpecification = enumeration,
                     },

                     new ApplicationSettingModel
                    {
                        SortOrder = 160,
                        ReadOnly = true,
                        SettingKey = "ExpandLink",
                        StringValue = "oap++sclients",
                        Description = "Expansion link",
                        HelpText = "Expansion link help",
                        DefaultValue = "string",
                        PreviousValue = "string0",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.ExpandableTextLink,
                     },

                    new ApplicationSettingModel
                    {
                        SortOrder = 170,
                        ReadOnly = true,
                        SettingKey = "JsonStringArray",
                        StringValue = simpleStringArrayItemsString,
                        Description = "Json string array readonly",
                        HelpText = "Json string array help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.RegularExpressionStringList,
                        JsonStringArrayList = stringItems,
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 175,
                        ReadOnly = true,
                        SettingKey = "Multiline",
                        StringValue = sixLineText,
                        Description = "Multiline readonly",
                        HelpText = "Multiline help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.Multiline,
                        MultilineConstraintSpecification = new MultilineConstraint { NumberOfLines = 5 }
                    },

                    new ApplicationSettingModel
                    {
                        GroupHeader = "Array settings group",
                        SortOrder = 170,
                        ReadOnly = false,
                        SettingKey = "ObjectArray",
                        Description = "Object array",
                        HelpText = "Object array help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.ObjectArray,
                        ObjectList = dynamicSettings,
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 180,
                        ReadOnly = false,
                        SettingKey = "StringArray",
                        StringValue = stringArrayItemsString,
                        Description = "String array",
                        HelpText = "String array help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.StringArray,
                        StringArrayList = stringArrayItems,
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 181,
                        ReadOnly = true,
                        SettingKey = "StringArrayReadOnly",
                        StringValue = stringArrayItemsString,
                        Description = "String array readonly",
                        HelpText = "String array help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.StringArray,
                        StringArrayList = stringArrayItems,
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 180,
                        ReadOnly = false,
                        SettingKey = "CheckBoxArray",
                        StringValue = checkBoxArrayItemsString,
                        Description = "CheckBox array",
                        HelpText = "CheckBox array help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.CheckBoxArray,
                        CheckBoxArrayList = checkBoxArrayItems,
                    },

                    new ApplicationSettingModel
                    {
                        SortOrder = 181,
                        ReadOnly = true,
                        SettingKey = "CheckBoxArrayReadOnly",
                        StringValue = checkBoxArrayItemsString,
                        Description = "CheckBox array readonly",
                        HelpText = "CheckBox array help",
                        ConstraintType = ApplicationSettingConstraintTypeEnum.CheckBoxArray,
                        CheckBoxArrayList = checkBoxArrayItems,
                    }
                });
            }
        }

        /// <summary>
        /// Shows an already loaded category as a dialog: it loads no menu, adds no history entry
        /// and leaves visibility unchanged. IsDialog is set before PublishSubscribe, so this
        /// instance never subscribes to notifications.
        /// </summary>
        public void InitializeSingleCategory(Guid applicationId, ApplicationSettingCategoryModel category)
        {
            this.appId = applicationId;

            // Clears only the mode flags. MessagingGroup_Id and Integration_Id keep their values
            // and still go into any later category query.
            DefaultSettingGroupMode = GroupedSettingsMode = false;
            IntegrationSettingsMode = false;

            IsDialog = true;
            ShowNavigationButtons = false;

            PublishSubscribe();

            Category = category;
            ViewHeader = category.Header;

            // The backup is taken after validation is hooked, and CancelAction's RestoreBackup
            // returns to this snapshot.
            Category?.HookUpValidation();
            Category?.CreateBackup();

            FilterSettings();
        }

        /// <summary>
        /// This is async void, so callers cannot await it. The menu loads only while no category is
        /// shown. If a category is shown and the group id changed, for example from 3 to 5, the
        /// same category key is reloaded with group 5 so its overrides replace group 3's.
        /// </summary>
        public async void InitializeGroupSettings(bool groupedSettingsModeFromSettings = true, int? messagingGroupIdFromSettings = null, bool defaultSettingGroupMode = false)
        {
            // Compared before MessagingGroup_Id is overwritten below. Otherwise every call would
            // count as the same group.
            bool isNewGroup = MessagingGroup_Id != messagingGroupIdFromSettings;

            // Must be set before PublishSubscribe, which skips subscribing when IsDialog is true.
            IsDialog = this.currentObject != null;
            ShowNavigationButtons = !IsDialog;

            // Default-group mode suppresses grouped mode, so its saves send all visible rows
            // instead of only user settings, and no group deletes.
            GroupedSettingsMode = groupedSettingsModeFromSettings && !defaultSettingGroupMode;
            DefaultSettingGroupMode = defaultSettingGroupMode;

            MessagingGroup_Id = messagingGroupIdFromSettings;
            PublishSubscribe();

            if (this.category == null)
            {
                await LoadGroupSettingsMenu();
            }

            if (isNewGroup && this.category != null)
            {
                // Captured because Clear sets Category to null, and the key and application id are
                // still needed for the reload.
                var lastCategory = this.category;

                // Clear also disposes the navigation history, and no entry is added afterwards, so
                // back and forward are disabled after a group switch.
                Clear();

                var newCategory = await LoadCategory(lastCategory.ApplicationIdentifier, lastCategory.CategoryKey);

                if (newCategory != null)
                {
                    Category = newCategory;
                    Category.HookUpValidation();
                    Category.CreateBackup();
                }

                FilterSettings();
            }
        }

        /// <summary>
        /// Works like InitializeGroupSettings, but it sets appId, loads the ordinary application
        /// menu, and keys the reload on the integration id. The loaded category's override rows are
        /// then merged with the integration id.
        /// </summary>
        public async void InitializeIntegrationSettings(Guid appId, int integrationId)
        {
            bool isNewIntegration = Integration_Id != integrationId;

            this.appId = appId;

            IsDialog = this.currentObject != null;
            ShowNavigationButtons = false;

            IntegrationSettingsMode = true;
            Integration_Id = integrationId;

            PublishSubscribe();

            if (this.category == null)
            {
                await LoadMenu();
            }

            if (isNewIntegration && this.category != null)
            {
                var lastCategory = this.category;

                Clear();

                var newCategory = await LoadCategory(lastCategory.ApplicationIdentifier, lastCategory.CategoryKey);

                if (newCategory != null)
                {
                    Category = newCategory;
                    Category.HookUpValidation();
                    Category.CreateBackup();
                }

                FilterSettings();
            }
        }

        /// <summary>
        /// The general entry point. A top-level view passes only an application id and a null
        /// category, then loads the menu and waits for a menu click. ObjectNavigateAction passes
        /// the object category, the row, the owning setting, the child view and itself, so the same
        /// class also runs the child dialog.
        /// </summary>
        public async void Initialize(
            Guid applicationId,
            ApplicationSettingCategoryModel category = null,
            string visibilityAndOptionalHeader = "",
            ApplicationSettingModel objectArraySetting = null,
            ExpandoObject @object = null,
            ApplicationSettingsView objectView = null,
            ApplicationSettingsViewModel parentViewModel = null)
        {
            this.appId = applicationId;

            DefaultSettingGroupMode = GroupedSettingsMode = false;
            IntegrationSettingsMode = false;

            this.objectArraySetting = objectArraySetting;
            this.currentObject = @object;

            IsDialog = @object != null;
            ShowNavigationButtons = !IsDialog;

            PublishSubscribe();

            this.objectView = objectView;
            this.parentViewModel = parentViewModel;
            
            // With no category given, Category becomes null below, and FilterSettings then does
            // nothing until a menu item is chosen.
            if (category == null)
            {
                await LoadMenu();
            }

            Category = category;
            Category?.HookUpValidation();
            Category?.CreateBackup();

            // Must run after Category is set, because the header falls back to the category header
            // and gets the parent menu prefix.
            SplitVisibilityAndOptionalHeader(visibilityAndOptionalHeader);
            navigationHistory.Add(this, visibility);

            FilterSettings();

            IsBusy = false;
        }

        /// <summary>
        /// LeftMenu is cleared even when the query is faulted, which leaves the menu empty rather
        /// than stale.
        /// </summary>
        private async Task LoadMenu()
        {
            var menuQRes = await CommandFacade.SendQuery<ApplicationSettingMenuQueryResult>(new ApplicationSettingMenuQuery(appId));
            LeftMenu.Clear();
            if (!menuQRes.IsFaulted)
            {
                foreach (var item in menuQRes.Items)
                    LeftMenu.Add(Mapper.Map<ApplicationSettingMenuItem>(item));
            }
        }

        /// <summary>
        /// Same as LoadMenu, but the query takes no application id, so the grouped-settings menu
        /// can span applications.
        /// </summary>
        private async Task LoadGroupSettingsMenu()
        {
            var menuQRes = await CommandFacade.SendQuery<ApplicationSettingGroupedSettingsMenuQueryResult>(new ApplicationSettingGroupedSettingsMenuQuery());
            LeftMenu.Clear();
            if (!menuQRes.IsFaulted)
            {
                foreach (var item in menuQRes.Items)
                    LeftMenu.Add(Mapper.Map<ApplicationSettingMenuItem>(item));
            }
        }

        /// <summary>
        /// Subscribes at most once per instance, and never when IsDialog is true. A child view
        /// model therefore receives changes only when its parent forwards them through
        /// HandleNofication.
        /// </summary>
        private void PublishSubscribe()
        {
            if (pubSubActivated || IsDialog)
                return;

            pubSubActivated = true;

            // Settings changed
            PublishSubscribeFacade.Instance.Subscribe("SettingsAddedOrUpdated 25A58D69-0473-4A60-A810-D69B1F32252C", PubSubAction, false);
            PublishSubscribeFacade.Instance.Subscribe("SettingsMetaDataUpdated 25A58D69-0473-4A60-A810-D69B1F32252C", PubSubAction, false);
            PublishSubscribeFacade.Instance.Subscribe("SettingsDeleted 6EAB24A2-8C65-4BE6-9928-ED29A67FE7A6", PubSubAction, false);

            // Categories changed
            PublishSubscribeFacade.Instance.Subscribe("SettingsCategoryAddedOrUpdated 478154DB-61C9-420B-912B-52269E7AA743", PubSubAction, false);
            PublishSubscribeFacade.Instance.Subscribe("SettingsCategoryDeleted A6FC76A3-F7F7-4175-9B17-EDF743F1C731", PubSubAction, false);

            // Grouped settings changed
            PublishSubscribeFacade.Instance.Subscribe("SettingsMultipleAddedUpdatedOrDeleted E12495D0-FE0E-4AA3-A2EE-A1768F256DF7", PubSubAction, false);
        }

        /// <summary>
        /// Clears the shown category and the whole history, then refreshes the navigation buttons,
        /// which now report no history.
        /// </summary>
        public void Clear()
        {
            Category = null;

            navigationHistory.Dispose();
            BackwardNavigateCommand.RaiseCanExecuteChanged();
            ForwardNavigateCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Splits on '+'. "ops+Network" gives visibility "ops" and header "Network". "ops" or
        /// "ops+" gives visibility "ops" with the category header. Null gives an empty visibility.
        /// A parent menu header is then prefixed, as in "Common » Network". Parts after the second
        /// are ignored.
        /// </summary>
        private void SplitVisibilityAndOptionalHeader(string visibilityAndOptionalHeader)
        {
            visibilityAndOptionalHeader = visibilityAndOptionalHeader ?? string.Empty;
            var visibilityAndHeader = visibilityAndOptionalHeader.Split('+');
            this.visibility = visibilityAndHeader[0];
            if (visibilityAndHeader.Length > 1 && !string.IsNullOrEmpty(visibilityAndHeader[1]))
            {
                ViewHeader = visibilityAndHeader[1];
            }
            else
            {
                ViewHeader = this.category?.Header;
            }

            if (this.category != null && LeftMenu != null)
            {
                string parentHeader = FindMenuParentHeader(LeftMenu, category.CategoryKey);
                if (parentHeader != string.Empty)
                {
                    ViewHeader = parentHeader + " » " + ViewHeader;
                }
            }
        }

        /// <summary>
        /// Searches depth-first. At each level it first checks whether any item has a direct child
        /// with exactly this key (a case-sensitive match), and returns that item's header.
        /// Otherwise it recurses into each item's children. Not found returns string.Empty, which
        /// the caller tests for.
        /// </summary>
        private string FindMenuParentHeader(ObservableCollection<ApplicationSettingMenuItem> leftMenu, string categoryKey)
        {
            var match = leftMenu.FirstOrDefault(item => item.Children.Any(c => c.CategoryKey == categoryKey));
            if (match != null)
                return match.Header;
            foreach (var item in leftMenu.Where(item => item.Children != null))
            {
                var parent = FindMenuParentHeader(item.Children, categoryKey);
                if (parent != string.Empty)
                    return parent;
            }
            return string.Empty;
        }

        /// <summary>
        /// Installs a filter on the default collection view of Settings, so bound lists hide
        /// settings that do not belong to the current visibility. ShowButtons is true only if at
        /// least one visible setting is not an object array, because object arrays save through
        /// their dialogs.
        /// </summary>
        public void FilterSettings()
        {
            if (category != null)
            {
                CollectionViewSource.GetDefaultView(category.Settings).Filter = item => FilterPredicate((ApplicationSettingModel)item, visibility);
                ShowButtons = Category.Settings.Any(s => FilterPredicate(s, visibility) && s.ConstraintType != ApplicationSettingConstraintTypeEnum.ObjectArray);
                category.Settings.ForEach(FilterAndSortObjectArrayIfNecessary);
            }
        }

        /// <summary>
        /// Only dynamic object arrays are changed. Rows whose linktext is "NOT USED" are free
        /// slots: they are hidden from the list, rows are sorted by linktext, and the add link
        /// shows only while at least one free slot remains for AddObjectAction to use.
        /// </summary>
        private void FilterAndSortObjectArrayIfNecessary(ApplicationSettingModel settings)
        {
            if (settings != null && settings.ConstraintType == ApplicationSettingConstraintTypeEnum.ObjectArray)
            {
                if (settings.ObjectArrayConstraintSpecification?.IsDynamic == true)
                {
                    var listCollectionView = CollectionViewSource.GetDefaultView(settings.ObjectList) as ListCollectionView;
                    listCollectionView.Filter = item => ((IDictionary<string, object>)item)["linktext"].ToString() != "NOT USED";
                    listCollectionView.CustomSort = new ObjectListNaturalSort();

                    settings.IsAddObjectLinkVisible = settings?.ObjectArrayConstraintSpecification?.IsDynamic == true
                         && ((IEnumerable<ExpandoObject>)settings?.ObjectList)?.Any(item => ((IDictionary<string, object>)item)["linktext"]?.ToString() == "NOT USED") == true;
                }
            }
        }

        /// <summary>
        /// A setting shows when its Visibilities list is empty or contains the visibility, and its
        /// No_Visibilities list is empty or lacks it. An empty visibility fails any non-empty
        /// exclusion list. For example, Visibilities "a,b" with visibility "b" shows, and
        /// No_Visibilities "c" with visibility "" hides. Items are split on ',' without trimming
        /// and compared case-sensitively.
        /// </summary>
        private bool FilterPredicate(ApplicationSettingModel setting, string visibility)
        {
            return
                (string.IsNullOrEmpty(setting.Visibilities)
                 || setting.Visibilities.Split(',').Contains(visibility))
                &&
                ((string.IsNullOrEmpty(setting.No_Visibilities)
                  || (!string.IsNullOrEmpty(visibility) &&
                      !setting.No_Visibilities.Split(',').Contains(visibility))));
        }

        public string ViewHeader
        {
            get { return viewHeader; }
            set
            {
                SetProperty(ref viewHeader, value);
            }
        }

        public int? MessagingGroup_Id
        {
            get { return messagingGroup_Id; }
            set
            {
                SetProperty(ref messagingGroup_Id, value);
            }
        }

        public bool GroupedSettingsMode
        {
            get { return groupedSettingsMode; }
            set
            {
                SetProperty(ref groupedSettingsMode, value);
            }
        }

        public bool DefaultSettingGroupMode
        {
            get { return defaultSettingGroupMode; }
            set
            {
                SetProperty(ref defaultSettingGroupMode, value);
            }
        }

        public int? Integration_Id
        {
            get { return integration_Id; }
            set
            {
                SetProperty(ref integration_Id, value);
            }
        }

        public bool IntegrationSettingsMode
        {
            get { return integrationSettingsMode; }
            set
            {
                SetProperty(ref integrationSettingsMode, value);
            }
        }

        /// <summary>
        /// Reassigned on every load. Callers pair the swap with UnHookValidation on the old model
        /// and HookUpValidation plus CreateBackup on the new one.
        /// </summary>
        public ApplicationSettingCategoryModel Category
        {
            get { return category; }
            set
            {
                SetProperty(ref category, value);
            }
        }
	
        public DelegateCommand BackwardNavigateCommand { get; }
        public DelegateCommand ForwardNavigateCommand { get; }

        public DelegateCommand<ApplicationSettingMenuItem> MenuNavigateCommand { get; }
        public DelegateCommand<ApplicationSettingModel> LinkNavigateCommand { get; }
        public DelegateCommand<ApplicationSettingModel> ClearSettingCommand { get; }
        public DelegateCommand<ApplicationSettingModel> FileUploadCommand { get; }
        public DelegateCommand<ExpandoObject> ObjectNavigateCommand { get; }
        public DelegateCommand<ApplicationSettingModel> AddObjectCommand { get; }

        public DelegateCommand ActivateCommand { get; }
        public DelegateCommand CancelCommand { get; }
        public DelegateCommand PreviousCommand { get; }
        public DelegateCommand FactoryCommand { get; }

        /// <summary>
        /// A static Control created once, used only to ask WPF whether the code runs inside a
        /// designer.
        /// </summary>
        private static readonly System.Windows.Controls.Control DesignModeElement = new Control();
        public bool InDesignMode => DesignerProperties.GetIsInDesignMode(DesignModeElement);

        private bool isDialog;
        /// <summary>
        /// True while this instance edits one object-array row. It hides the navigation buttons,
        /// blocks subscriptions, and makes CancelAction close the dialog instead of reverting.
        /// </summary>
        public bool IsDialog
        {
            get { return isDialog; }
            set
            {
                SetProperty(ref isDialog, value);
            }
        }

        private bool showNavigationButtons;
        public bool ShowNavigationButtons
        {
            get { return showNavigationButtons; }
            set
            {
                SetProperty(ref showNavigationButtons, value);
            }
        }

        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                SetProperty(ref isBusy, value);
            }
        }

        private bool showButtons;
        public bool ShowButtons
        {
            get { return showButtons; }
            set
            {
                SetProperty(ref showButtons, value);
            }
        }

        /// <summary>
        /// Only the part of the menu key before ':' names the category, so "shared:2" loads
        /// "shared". The menu item's Visibility is passed on as the visibility-and-header string.
        /// </summary>
        private async Task MenuNavigateAction(ApplicationSettingMenuItem menuItem)
        {
            menuItem.IsSelected = true;
            await NavigateAction(menuItem.ApplicationIdentifier, menuItem.CategoryKey.Split(':')[0], menuItem.Visibility);
        }

        /// <summary>
        /// The history restores the stored state into this view model and hands back the visibility
        /// that belonged to that entry.
        /// </summary>
        private void ForwardNavigateAction()
        {
            navigationHistory.NavigateForward(this, out this.visibility);
        }

        private void BackwardNavigateAction()
        {
            navigationHistory.NavigateBackward(this, out this.visibility);
        }

        /// <summary>
        /// Reloads only when no category is shown, the application or key (matched
        /// case-sensitively) differs, or Shift is held to force a fresh load of the same category.
        /// If the load fails, the old category stays, but the visibility, header and history are
        /// still updated.
        /// </summary>
        private async Task NavigateAction(Guid applicationIdentifier, string categoryKey, string newVisibilityAndOptionalHeader)
        {
            if (category == null ||
                !category.ApplicationIdentifier.Equals(applicationIdentifier) ||
                !category.CategoryKey.Equals(categoryKey) ||
                (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
            {
                var newCategory = await LoadCategory(applicationIdentifier, categoryKey);
                if (newCategory != null)
                {
                    // Detached before the swap so the old model's validation handlers stop.
                    Category?.UnHookValidation();

                    Category = newCategory;
                    Category.HookUpValidation();
                    Category.CreateBackup();
                }
            }

            SplitVisibilityAndOptionalHeader(newVisibilityAndOptionalHeader);
            navigationHistory.Add(this, visibility);
            FilterSettings();
        }

        /// <summary>
        /// Returns the first category of the query result, with override rows folded into their
        /// default rows so each key shows once, or null after a warning dialog when the query fails
        /// or is empty. Callers must cope with null.
        /// </summary>
        private async Task<ApplicationSettingCategoryModel> LoadCategory(Guid applicationIdentifier, string categoryKey)
        {
            var queryRes = await CommandFacade.SendQuery<ApplicationSettingCategoryQueryResult>(new ApplicationSettingCategoryQuery(applicationIdentifier, categoryKey, false, MessagingGroup_Id, Integration_Id));
            if (!queryRes.IsFaulted && queryRes.Items?.Any() == true)
            {
                var newCategory = Mapper.Map<ApplicationSettingCategoryModel>(queryRes.Items.First());

                // Each group row hands its previous value, value and DbValue to the default row
                // with the same key, which is then marked as a user setting and tagged with the
                // group. For example, default "30" with group value "45" becomes one row showing
                // 45 whose DbValue is 45. The group row is then removed.
                if (MessagingGroup_Id != null)
                {
                    // ToList takes a snapshot of the override rows first, so removing them from
                    // Settings inside the loop does not change the sequence being enumerated.
                    foreach (var groupSetting in newCategory.Settings.Where(x => x.MessagingGroup_Id != null).ToList())
                    {
                        var defaultSetting = newCategory.Settings.Where(x => x.SettingKey == groupSetting.SettingKey && x.MessagingGroup_Id == null).FirstOrDefault();

                        defaultSetting.PreviousValue = groupSetting.PreviousValue;
                        defaultSetting.IsUserSetting = true;
                        // AssumeUniversal makes date strings without a zone read as UTC, matching
                        // how ActivateAction stores dates.
                        defaultSetting.SetValueFromString(groupSetting.DbValue, DateTimeStyles.AssumeUniversal);

                        // reset the DbValue since we don't want to send this value as a new setting, this setting already exists
                        defaultSetting.DbValue = groupSetting.DbValue;
                        defaultSetting.MessagingGroup_Id = groupSetting.MessagingGroup_Id;
                        newCategory.Settings.Remove(groupSetting);
                    }
                }
                // Works like the group merge, but first records the default row's DbValue under
                // its key for ActivateAction, and does not mark the row as a user setting.
                if (Integration_Id != null)
                {
                    defaultIntegrationSettings.Clear();

                    foreach (var integrationSetting in newCategory.Settings.Where(s => s.Integration_Id != null).ToList())
                    {
                        var defaultSetting = newCategory.Settings.FirstOrDefault(s => s.SettingKey == integrationSetting.SettingKey && s.Integration_Id == null);
                        defaultIntegrationSettings.Add(integrationSetting.SettingKey, defaultSetting.DbValue);

                        defaultSetting.PreviousValue = integrationSetting.PreviousValue;
                        defaultSetting.SetValueFromString(integrationSetting.DbValue, DateTimeStyles.AssumeUniversal);

                        // reset the DbValue since we don't want to send this value as a new setting, this setting already exists
                        defaultSetting.DbValue = integrationSetting.DbValue;
                        defaultSetting.Integration_Id = integrationSetting.Integration_Id;
                        newCategory.Settings.Remove(integrationSetting);
                    }
                }

                // IsUserSettingInDb records the loaded state, so a later toggle of IsUserSetting
                // can be detected. Each setting also gets the current mode flags.
                newCategory.Settings.ForEach(s =>
                {
                    s.IsUserSettingInDb = s.IsUserSetting;
                    s.GroupedSettingsMode = GroupedSettingsMode;
                    s.IntegrationSettingsMode = IntegrationSettingsMode;
                });
                return newCategory;
            }

            CommonDialogHelpers.ShowInformationDialog(() => "Error", () =>"Cannot load category with key "+ categoryKey, iconType: ModalDialogIconType.Warning);
            return null;
        }

        /// <summary>
        /// Parses StringValue as '+'-separated fields: field 0 is the category, which field 1
        /// replaces when it is not empty. Field 3, after its leading ':', is the visibility, and
        /// field 4 is a URL-encoded header. "oap++sclients" goes to "oap" with no visibility.
        /// "a+b+c+:ops+My%20Header" goes to "b" with "ops+My Header".
        /// </summary>
        private async Task LinkNavigateAction(ApplicationSettingModel applicationSetting)
        {
            var split = applicationSetting.StringValue.Split('+');
            var category = split[0];
            if (split.Count() > 1 && !string.IsNullOrEmpty(split[1]))
            {
                category = split[1];
            }

            var newVisibilityAndOptionalHeader = string.Empty;
            if (split.Count() > 3)
            {
                // A lone ':' is shorter than two characters, so it leaves the visibility empty.
                if (split[3].Length > 1)
                    newVisibilityAndOptionalHeader = split[3].Substring(1); // Skip ':' first
            }

            if (split.Count() > 4)
                newVisibilityAndOptionalHeader = newVisibilityAndOptionalHeader + '+' + WebUtility.UrlDecode(split[4]);

            await NavigateAction(applicationSetting.ApplicationIdentifier, category, newVisibilityAndOptionalHeader);
        }

        /// <summary>
        /// Opens a child dialog for one object-array row. The row's SettingModel entry leads back
        /// to its owning setting. The category named by ObjectType supplies one setting per field.
        /// The whole array's previous and default JSON are searched for the row's id.
        /// </summary>
        private async Task ObjectNavigateAction(ExpandoObject @object)
        {
            IDictionary<string, object> objectDictionary = @object;
            var settingModel = (ApplicationSettingModel)objectDictionary["SettingModel"];
            var id = (string)objectDictionary["id"];

            objectCategory = await LoadCategory(settingModel.ApplicationIdentifier, settingModel.ObjectArrayConstraintSpecification.ObjectType);

            if (objectCategory == null)
                return;

            var fullDeactivationPreviousValue = JsonConvert.DeserializeObject<IEnumerable<ExpandoObject>>(settingModel.PreviousValue);
            var fullDeactivationDefaultValue = JsonConvert.DeserializeObject<IEnumerable<ExpandoObject>>(settingModel.DefaultValue);

            var previousObjectDictionary = (IDictionary<string, object>)fullDeactivationPreviousValue.FirstOrDefault(item => (string)((IDictionary<string, object>)item)["id"] == id);
            var defaultObjectDictionary = (IDictionary<string, object>)fullDeactivationDefaultValue.FirstOrDefault(item => (string)((IDictionary<string, object>)item)["id"] == id);
            // If the defaults hold no row with this id, the row with id "1" serves as the default
            // template. If no previous row exists, the default one is used.
            if (defaultObjectDictionary == null)
            {
                defaultObjectDictionary = (IDictionary<string, object>)fullDeactivationDefaultValue.FirstOrDefault(item => (string)((IDictionary<string, object>)item)["id"] == "1");
            }
            if (previousObjectDictionary == null)
            {
                previousObjectDictionary = defaultObjectDictionary;
            }

            foreach (var objectSetting in objectCategory.Settings)
            {
                if (previousObjectDictionary != null)
                {
                    // Each value goes through SetValueFromString and is read back as ValueString,
                    // so previous, default and current values share the same format. The current
                    // row value is applied last, so it is the value left on screen.
                    objectSetting.SetValueFromString(previousObjectDictionary[objectSetting.SettingKey].ToString(), DateTimeStyles.AssumeUniversal);
                    objectSetting.PreviousValue = objectSetting.ValueString;
                }

                if (defaultObjectDictionary != null)
                {
                    objectSetting.SetValueFromString(defaultObjectDictionary[objectSetting.SettingKey].ToString(), DateTimeStyles.AssumeUniversal);
                    objectSetting.DefaultValue = objectSetting.ValueString;
                }

                objectSetting.SetValueFromString(objectDictionary[objectSetting.SettingKey].ToString(), DateTimeStyles.AssumeUniversal);
                // DbValue is set to the row's current value, so edits count as changes relative to
                // this row rather than to the stored setting.
                objectSetting.DbValue = objectSetting.ValueString;

                FixArrayListIfNecessary(objectSetting, true);
            }

            objectArraySetting = settingModel;
            currentObject = @object;

            // If the default row is itself a free slot, the factory action empties the row, so its
            // button is labelled "Clear".
            if (defaultObjectDictionary["linktext"].ToString() == "NOT USED")
            {
                objectCategory.FactoryButtonText = "Clear";
            }

            objectView = new ApplicationSettingsView()
            {
                Margin = new Thickness(10, 0, 10, 10)
            };
            // The child's own view model receives this view model as its parent and its own view,
            // so it can close its window and report back. The child's visibility comes from an
            // empty string.
            objectView.ViewModel.Initialize(appId, objectCategory, null, settingModel, @object, objectView, this);

            CommonDialogHelpers.ShowDialog(objectView, objectCategory.Header, ResizeMode.CanResize, SizeToContent.WidthAndHeight, actionWhenClosed: OnDialogClosed, funcWhenClosing: OnDialogClosing, width: 800, height: 400);
        }

        private async Task AddObjectAction(ApplicationSettingModel applicationSettingModel)
        {
            // Searches the unfiltered ObjectList, so it finds the free slots that the list view
            // hides, and opens the first one.
            var objectDictionary = applicationSettingModel.ObjectList.FirstOrDefault(x => x.Any(y => y.Key.ToString() == "linktext" && y.Value.ToString() == "NOT USED"));
            if (objectDictionary == null)
            {
                MessageBox.Show("You have reached the maximum limit for " + applicationSettingModel.Description, "Information");
                return;
            }

            await ObjectNavigateAction(objectDictionary);
        }

        /// <summary>
        /// Returning true lets the window close, and false keeps it open. With no edits and no
        /// factory reset, the window closes at once. "No" discards the edits, and Cancel keeps
        /// editing. "Yes" starts the child's save on a worker thread and keeps the window open, and
        /// ActivateObject closes it only after a successful save.
        /// </summary>
        private bool OnDialogClosing()
        {
            if (!objectCategory.HasChanges && !objectCategory.FactoryResetMode)
                return true;

            var result = CommonDialogHelpers.ShowYesNoCancelDialog(objectCategory.Header, "Do you want to save the changes?");
            if (result == false)
                return true;
            else if (result == null)
                return false;

            Task.Run(() => objectView.ViewModel.ActivateAction());

            return false;
        }

        /// <summary>
        /// Drops every reference to the closed child, so HandleNofication below takes the top-level
        /// path for the parked notification. The category is then reloaded on a worker thread if
        /// the child saved.
        /// </summary>
        private void OnDialogClosed()
        {
            objectView = null;
            objectArraySetting = null;
            currentObject = null;
            objectCategory = null;

            if (objectSettingsNotification != null)
            {
                Task.Run(() => HandleNofication(objectSettingsNotification));
            }

            if (reloadCategoryOnDialogClosed)
            {
                Task.Run(async () =>
                {
                    await LoadCategoryAndUpdateHistory(category.ApplicationIdentifier, category.CategoryKey, true);
                });
            }
        }

        /// <summary>
        /// May run on a worker thread when started from OnDialogClosing, so IsBusy is always set
        /// through the dispatcher. A child saves its row through ActivateObject. Otherwise the
        /// settings are validated, and in grouped mode only changed rows, or rows whose
        /// user-setting status changed, are collected.
        /// </summary>
        private async Task ActivateAction()
        {
            Facades.Dispatcher.BeginInvoke(() => IsBusy = true);

            if (category.HasErrors)
            {
                Facades.Dispatcher.BeginInvoke(() => IsBusy = false);
                return;
            }

            if (objectArraySetting != null)
            {
                await ActivateObject();
                Facades.Dispatcher.BeginInvoke(() => IsBusy = false);
            }
            else
            {
                if (!await category.IsValidAsync(visibility))
                {
                    Facades.Dispatcher.BeginInvoke(() => IsBusy = false);
                    return;
                }

                var visibleAndChangedSettings = Category.Settings.Where(s => FilterPredicate(s, visibility) && s.ConstraintType != ApplicationSettingConstraintTypeEnum.ObjectArray && (!this.GroupedSettingsMode || s.IsChanged || s.IsUserSettingStatusChanged)).ToList(); // Execute query because The query will get separated per item if we don't because of lazy evaluation vs changing values.
                if (!visibleAndChangedSettings.Any())
                {
                    Facades.Dispatcher.BeginInvoke(() => IsBusy = false);
                    return;
                }

                // In grouped mode only rows that are still user settings are sent as add or
                // update. A row whose user-setting flag was switched off becomes a delete for the
                // group, so the default applies again.
                var settingsToSend = new ApplicationSettingAddOrUpdateMultiCommand
                {
                    AddOrUpdateLiteCommands = visibleAndChangedSettings.Where(s => !GroupedSettingsMode || s.IsUserSetting).Select(s => Mapper.Map<ApplicationSettingAddOrUpdateLiteCommand>(s)).ToList()
                };

                if (GroupedSettingsMode)
                {
                    settingsToSend.AddOrUpdateLiteCommands.ForEach(c => c.MessagingGroup_Id = MessagingGroup_Id);
                    settingsToSend.DeleteCommands = visibleAndChangedSettings.Where(s => s.IsUserSettingStatusChanged && !s.IsUserSetting).Select(s => Mapper.Map<ApplicationSettingDeleteCommand>(s)).ToList();
                    settingsToSend.DeleteCommands.ForEach(c => c.MessagingGroupId = MessagingGroup_Id);
                }
                // A row whose value string equals the recorded default becomes a delete of the
                // integration override and is dropped from the add-or-update list. For example,
                // default "30", override "45", edited back to "30" leads to a delete. The
                // remaining rows are tagged with the integration id.
                if (IntegrationSettingsMode)
                {
                    settingsToSend.DeleteCommands = visibleAndChangedSettings.Where(s => defaultIntegrationSettings.ContainsKey(s.SettingKey) && s.ValueString == defaultIntegrationSettings[s.SettingKey]).Select(s => Mapper.Map<ApplicationSettingDeleteCommand>(s)).ToList();
                    settingsToSend.DeleteCommands.ForEach(c => c.IntegrationId = Integration_Id);

                    settingsToSend.AddOrUpdateLiteCommands.RemoveWhere(s => settingsToSend.DeleteCommands.Any(d => s.SettingKey == d.SettingKey));
                    settingsToSend.AddOrUpdateLiteCommands.ForEach(c => c.Integration_Id = Integration_Id);
                }

                try
                {
                    var cmdRes = await CommandFacade.Instance.SendCommand(settingsToSend);

                    if (!cmdRes.IsFaulted)
                    {
                        // Validation is detached while PreviousValue, DbValue and the string
                        // values are rewritten to match what was saved.
                        Category.UnHookValidation();

                        visibleAndChangedSettings.ForEach(setting =>
                        {
                            if (setting.ConstraintType == ApplicationSettingConstraintTypeEnum.StringArray)
                            {
                                setting.PreviousValue = setting.DbValue;
                                setting.StringArrayList.ForEach(s =>
                                {
                                    s.DbValue = s.Text;
                                    s.IsChanged = false;
                                });
                                // Re-serialized as Id and Text pairs only, the same shape the
                                // StringArray value is read back from.
                                setting.StringValue = JsonConvert.SerializeObject(setting.StringArrayList.Select(item => new { item.Id, item.Text }), Formatting.None);
                                setting.DbValue = setting.InvariantValueString;
                            }
                            else if (setting.ConstraintType == ApplicationSettingConstraintTypeEnum.CheckBoxArray)
                            {
                                setting.PreviousValue = setting.DbValue;
                                // The stored value is the JSON array of checked labels. The item
                                // list is then rebuilt from the constraint labels with their
                                // DbValue matching.
                                setting.StringValue = setting.DbValue = JsonConvert.SerializeObject(setting.CheckBoxArrayList.Where(item => item.IsChecked).Select(item => item.Label).ToArray(), Formatting.None);
                                FixArrayListIfNecessary(setting, true);
                            }
                            else if (setting.ConstraintType == ApplicationSettingConstraintTypeEnum.RegularExpressionStringList)
                            {
                                setting.PreviousValue = setting.DbValue;
                                setting.DbValue = JsonConvert.SerializeObject(setting.JsonStringArrayList);
                            }
                            else if (setting.SettingType == ApplicationSettingTypeEnum.DateTime)
                            {
                                setting.PreviousValue = setting.DbValue;
                                // Stored as UTC in invariant format. For example, midnight on 7
                                // November 2018 at UTC+1 becomes "11/06/2018 23:00:00".
                                setting.DbValue = setting.DateTimeValue.Value.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                setting.PreviousValue = setting.DbValue;
                                setting.DbValue = setting.InvariantValueString;
                            }

                            setting.ObfuscateIfNecessary(setting.MultilineConstraintSpecification);
                            setting.IsChanged = false;
                            setting.IsUserSettingInDb = setting.IsUserSetting;
                            setting.IsUserSettingStatusChanged = false;
                        });

                        Category.HasChanges = false;

                        // A fresh backup after saving makes a later Cancel return to the saved
                        // values rather than to the values loaded earlier.
                        Category.CreateBackup();
                        Category.HookUpValidation();

                        navigationHistory.UpdateCategory(category);
                    }
                    else
                    {
                        // The dialog is chosen by fault type. The category is then reloaded from
                        // the server, which discards the edits that were not saved.
                        if (cmdRes.ServiceFault is ClaimElevationServiceFault)
                        {
                            CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.ApplicationSettings_ClaimElevationServiceFault_Title, () => LocalizationResource.ApplicationSettings_ClaimElevationServiceFault_Statement, iconType: ModalDialogIconType.Error);
                        }
                        else if (cmdRes.ServiceFault is CommandArgumentServiceFault commandArgumentServiceFault)
                        {
                            CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.ApplicationSettings_UnexpectedActivationError_Title, () => commandArgumentServiceFault.Message, iconType: ModalDialogIconType.Error);
                        }
                        else
                        {
                            CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.ApplicationSettings_UnexpectedActivationError_Title, () => LocalizationResource.ApplicationSettings_UnexpectedActivationError_Statement, iconType: ModalDialogIconType.Error);
                        }
                        await CancelAction(reload: true);
                    }
                }
                finally
                {
                    Facades.Dispatcher.BeginInvoke(() => IsBusy = false);
                }
            }
        }

        /// <summary>
        /// Copies each field's invariant value into the row's ExpandoObject and recomputes linktext
        /// from LinkTextFormat. Each setting whose "{key}" appears in the format sets linkText
        /// afresh from the unmodified format, so "Room {room}" with room "12" gives "Room 12". The
        /// whole owning setting is then sent as one command. Factory-reset mode skips validation.
        /// </summary>
        private async Task ActivateObject()
        {
            IDictionary<string, object> objectDictionary = currentObject;
            string linkTextFormat = objectArraySetting.ObjectArrayConstraintSpecification.LinkTextFormat;
            var linkText = objectDictionary["linktext"].ToString();

            if (category.FactoryResetMode || await category.IsValidAsync(visibility))
            {
                foreach (var setting in category.Settings)
                {
                    switch (setting.ConstraintType)
                    {
                        case ApplicationSettingConstraintTypeEnum.ObjectArray:
                            // The back-references are removed before serializing, so the JSON
                            // holds only the row fields, and added again afterwards for the
                            // bindings.
                            foreach (var item in setting.ObjectList)
                            {
                                ((IDictionary<string,object>)item).Remove("SettingModel");
                            }
                            setting.StringValue = JsonConvert.SerializeObject(setting.ObjectList);
                            foreach (var item in setting.ObjectList)
                            {
                                ((IDictionary<string,object>)item).Add("SettingModel", setting);
                            }
                            break;

                        case ApplicationSettingConstraintTypeEnum.StringArray:
                            setting.StringValue = JsonConvert.SerializeObject(setting.StringArrayList.Select(item => new { item.Id, item.Text }), Formatting.None);
                            break;

                        case ApplicationSettingConstraintTypeEnum.RegularExpressionStringList:
                            setting.StringValue = JsonConvert.SerializeObject(setting.JsonStringArrayList);
                            break;
                    }

                    objectDictionary[setting.SettingKey] = setting.InvariantValueString;

                    var param = "{" + setting.SettingKey + "}";

                    if (linkTextFormat.Contains(param))
                    {
                        // During a factory reset, an empty value for a placeholder key turns the
                        // row back into a free slot.
                        if (setting.InvariantValueString.IsNullOrEmpty() && category.FactoryResetMode)
                        {
                            linkText = "NOT USED";
                        }
                        else
                        {
                            linkText = linkTextFormat.Replace(param, setting.InvariantValueString);
                        }
                    }

                }

                if (linkText.IsNullOrEmpty())
                {
                    linkText = "NOT USED";
                }

                objectDictionary["linktext"] = linkText;

                // The mapped setting is the parent's object-array setting, and its ObjectList
                // holds the same row instance that was just updated.
                ApplicationSettingAddOrUpdateLiteCommand settingsToSend = Mapper.Map<ApplicationSettingAddOrUpdateLiteCommand>(objectArraySetting);

                var cmdRes = await CommandFacade.Instance.SendCommand(settingsToSend);
                if (!cmdRes.IsFaulted)
                {
                    category.HasChanges = false;
                    category.FactoryResetMode = false;
                    // On success the parent reloads once the dialog closes. On a faulted result
                    // nothing changes and the dialog stays open.
                    parentViewModel.reloadCategoryOnDialogClosed = true;
                    CloseDialog();
                }
            }
        }

        /// <summary>
        /// Rebuilds the list-backed collections from StringValue after it was set from previous,
        /// default, backup or saved data. With clear set to true, a StringArray is rebuilt with
        /// DbValue equal to Text. With clear set to false, it is merged row by row, keeping the
        /// existing item objects and flagging the rows that differ.
        /// </summary>
        private static void FixArrayListIfNecessary(ApplicationSettingModel setting, bool clear)
        {
            switch (setting.ConstraintType)
            {
                case ApplicationSettingConstraintTypeEnum.ObjectArray:
                    setting.ObjectList.Clear();
                    // Deserializes the rows again and gives each one a SettingModel
                    // back-reference, which ObjectNavigateAction reads.
                    setting.ObjectList.AddRange(JsonConvert.DeserializeObject<IEnumerable<ExpandoObject>>(setting.StringValue));
                    foreach (var item in setting.ObjectList)
                    {
                        ((IDictionary<string,object>)item).Add("SettingModel", setting);
                    }
                    break;
                case ApplicationSettingConstraintTypeEnum.RegularExpressionStringList:
                    if (setting.JsonStringArrayList.Count > 0)
                    {
                        setting.JsonStringArrayList.Clear();
                    }
                    if (string.IsNullOrEmpty(setting.StringValue))
                        break;
                    setting.JsonStringArrayList.AddRange(JsonConvert.DeserializeObject<IEnumerable<string>>(setting.StringValue));
                    break;
                case ApplicationSettingConstraintTypeEnum.StringArray:
                    if (clear)
                    {
                        setting.StringArrayList.Clear();
                        setting.StringArrayList.AddRange(JsonConvert.DeserializeObject<IEnumerable<ApplicationSettingModel.StringArrayItem>>(setting.StringValue));
                        foreach (var item in setting.StringArrayList)
                        {
                            item.SettingModel = setting;
                            item.DbValue = item.Text;
                        }
                    }
                    else
                    {
                        var list = JsonConvert.DeserializeObject<IEnumerable<ApplicationSettingModel.StringArrayItem>>(setting.StringValue).ToList();
                        // For example, rows a, b and c (all unchanged) with new JSON of a and x
                        // give row 0 as a, not changed; row 1 as x, changed; and row 2 as null,
                        // changed against DbValue c. The setting is then marked as changed.
                        int minCount = Math.Min(list.Count(), setting.StringArrayList.Count());

                        for (int i = 0; i < minCount; i++)
                        {
                            setting.StringArrayList[i].Text = list[i].Text;
                            setting.StringArrayList[i].IsChanged = setting.StringArrayList[i].Text != setting.StringArrayList[i].DbValue;
                        }
                        // These two loops run one after the other; the second starts after the
                        // new values, so only rows beyond the new list have their Text set to
                        // null.
                        for (int i = minCount; i < list.Count(); i++)
                        {
                            list[i].SettingModel = setting;
                            list[i].IsChanged = true;
                            setting.StringArrayList.Add(list [i]);
                        }
                        for (int i = list.Count(); i < setting.StringArrayList.Count(); i++)
                        {
                            setting.StringArrayList[i].Text = null;
                            setting.StringArrayList[i].IsChanged = setting.StringArrayList[i].Text != setting.StringArrayList[i].DbValue;
                        }
                    }
                    setting.IsChanged = setting.StringArrayList.Any(item => item.IsChanged);
                    break;
                case ApplicationSettingConstraintTypeEnum.CheckBoxArray:
                    setting.CheckBoxArrayList.Clear();
                    // One item is created per label in the constraint specification, checked when
                    // the stored JSON names it in any letter case. For example, labels A and B
                    // with value ["a"] give A checked and B unchecked, and stored labels outside
                    // the specification are dropped.
                    var arrayMembers = JsonConvert.DeserializeObject<string[]>(setting.StringValue);
                    foreach (var label in setting.CheckBoxArrayConstraintSpecification)
                    {
                        var item = new ApplicationSettingModel.CheckBoxArrayItem { Label = label, SettingModel = setting, IsChecked = arrayMembers.Any(member => member.Equals(label, StringComparison.OrdinalIgnoreCase)) };
                        item.DbValue = item.IsChecked;
                        setting.CheckBoxArrayList.Add(item);
                    }
                    break;
            }
        }

        /// <summary>
        /// In a child hosted in a dialog window, cancelling tells the parent not to reload, clears
        /// HasChanges so OnDialogClosing lets the window close, and closes it. Elsewhere the
        /// category is reloaded when asked or when it holds object arrays, and otherwise restored
        /// from the backup. Every list is then rebuilt from the restored values.
        /// </summary>
        private async Task CancelAction(bool reload = false)
        {
            if (this.IsDialog && this.objectView?.Parent is DefaultDialogWindow)
            {
                parentViewModel.reloadCategoryOnDialogClosed = false;
                Category.HasChanges = false;
                CloseDialog();
            }
            else
            {
                Category.UnHookValidation();
                if (reload || Category.Settings.Any(s => s.ConstraintType == ApplicationSettingConstraintTypeEnum.ObjectArray))
                {
                    Category = await LoadCategory(Category.ApplicationIdentifier, Category.CategoryKey);
                    FilterSettings();
                }
                else
                {
                    Category.RestoreBackup();
                }
                Category.Settings.ForEach(s =>
                {
                    FixArrayListIfNecessary(s, true);
                });
                Category.HookUpValidation();
            }
        }

        /// <summary>
        /// Goes through the dispatcher because it can be reached from a worker thread. objectView
        /// is this instance's own view, whose parent is the dialog window.
        /// </summary>
        private void CloseDialog()
        {
            Facades.Dispatcher.BeginInvoke(() =>
            {
                var window = this.objectView.Parent as DefaultDialogWindow;
                window.Close();
            });
        }

        /// <summary>
        /// For visible settings that are not object arrays (only user settings in grouped mode),
        /// restores PreviousValue, merges the array rows, and marks a setting as changed when its
        /// value differs from DbValue. Validation is detached while this happens.
        /// </summary>
        private void PreviousAction()
        {
            Category.UnHookValidation();
            Category.Settings.Where(s => FilterPredicate(s, visibility) && s.ConstraintType != ApplicationSettingConstraintTypeEnum.ObjectArray && (!this.GroupedSettingsMode || s.IsUserSetting)).ForEach(s =>
            {
                s.SetPreviousValue();
                FixArrayListIfNecessary(s, false);
                s.IsChanged = s.DbValue != s.ValueString;
            });
            Category.HookUpValidation();
        }

        /// <summary>
        /// Resets the same set of settings to their defaults after clearing errors. In a child
        /// dialog IsChanged stays false, and FactoryResetMode makes OnDialogClosing ask before
        /// closing and lets ActivateObject skip validation and free the row.
        /// </summary>
        private void FactoryAction()
        {
            Category.ClearAllErrors();
            Category.UnHookValidation();
            Category.Settings.Where(s => FilterPredicate(s, visibility) && s.ConstraintType != ApplicationSettingConstraintTypeEnum.ObjectArray && (!this.GroupedSettingsMode || s.IsUserSetting)).ForEach(s =>
            {
                s.SetDefaultValue();
                FixArrayListIfNecessary(s, false);
                s.IsChanged = objectArraySetting == null && s.DbValue != s.ValueString;
            });
            Category.HookUpValidation();
            // Special handling for factory reset in dialogs that edit an object of an ObjectArray setting
            if (objectArraySetting != null)
            {
                Category.FactoryResetMode = true;
            }
        }

        /// <summary>
        /// Notifications carrying this session's originator id are dropped, so a save does not
        /// reload the view that made it.
        /// </summary>
        private async void PubSubAction(NotificationData obj)
        {
            // Ignore notifications we sent our self
            if (obj.OriginatorId == ClaimsIdentitySessionManager.Current.OriginatorId)
                return;

            var notification = SettingsNotification.Parse(obj);
            try
            {
                await HandleNofication(notification);
            }
            catch (Exception)
            {
                // async void: a failed settings query is already reported by the facade and must
                // not escape to the dispatcher.
            }
        }

        
        /// <summary>
        /// Routes a change. A child parks it on its parent and closes if it touches the owning
        /// setting's category or the object's category. A parent with an open child forwards
        /// matching changes and returns. Otherwise the menu reloads when it lists the category, the
        /// shown category is reloaded or left after a warning, and an entry only in the history is
        /// updated or removed.
        /// </summary>
        private async Task HandleNofication(SettingsNotification notification)
        {
            // Cleared first, so a notification replayed by OnDialogClosed is not parked again.
            objectSettingsNotification = null;

            var appId = notification.ApplicationIdentifier;
            var categoryKey = notification.CategoryKey;

            if (parentViewModel != null) // It means that we are objectView view and not a setting view
            {
                if (appId.Equals(objectArraySetting.ApplicationIdentifier)) // Same application
                {
                    if (categoryKey.Equals(objectArraySetting.CategoryKey, StringComparison.InvariantCultureIgnoreCase) || categoryKey.Equals(this.Category.CategoryKey, StringComparison.InvariantCultureIgnoreCase)) // Same object or settings category
                    {
                        parentViewModel.objectSettingsNotification = notification;
                        await CancelAction();
                    }
                }
            }
            else
            {
                if (objectView != null)
                {
                    if (appId.Equals(objectArraySetting.ApplicationIdentifier) && (categoryKey.Equals(objectArraySetting.CategoryKey, StringComparison.InvariantCultureIgnoreCase) || categoryKey.Equals(objectView.ViewModel.category.CategoryKey, StringComparison.InvariantCultureIgnoreCase)))
                    {
                        await objectView.ViewModel.HandleNofication(notification);
                        return;
                    }
                }

                if (MenuHasCategory(this.LeftMenu, notification.ApplicationIdentifier, notification.CategoryKey))
                {
                    if (GroupedSettingsMode || DefaultSettingGroupMode)
                    {
                        await LoadGroupSettingsMenu();
                    }
                    else
                    {
                        await LoadMenu();
                    }
                }

                if (appId.Equals(this.category?.ApplicationIdentifier) && categoryKey.Equals(this.category?.CategoryKey, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (notification.Topic == "SettingsCategoryDeleted A6FC76A3-F7F7-4175-9B17-EDF743F1C731")
                    {
                        CommonDialogHelpers.ShowInformationDialog(() => "Warning", () => "Someone deleted all the settings you have loaded. The view will be reloaded.", iconType: ModalDialogIconType.Warning, callback: () => BackAwayFromDeletedCategory(categoryKey));
                    }
                    else
                    {
                        CommonDialogHelpers.ShowInformationDialog(() => "Warning", () => "Someone else changed one or more of the settings you have loaded. The view will be reloaded.", iconType: ModalDialogIconType.Warning, callback: async () => await LoadCategoryAndUpdateHistory(appId, categoryKey));
                    }
                }
                else
                {
                    if (navigationHistory.HasCategory(appId, categoryKey))
                    {
                        if (notification.Topic == "SettingsCategoryDeleted A6FC76A3-F7F7-4175-9B17-EDF743F1C731")
                        {
                            navigationHistory.DeleteCategory(this, appId, categoryKey);
                        }
                        else
                        {
                            await LoadCategoryAndUpdateHistory(appId, categoryKey, false);
                        }
                    }
                }
            }
        }

        private void BackAwayFromDeletedCategory(string categoryKey)
        {
            // Posted to the dispatcher so the navigation and Category changes run on the UI
            // thread. The loop always steps back at least once.
            Facades.Dispatcher.BeginInvoke(() =>
            {
                // Steps back until the current category differs from the deleted one, or no
                // earlier history entry remains.
                do
                {
                    BackwardNavigateAction();
                } while (navigationHistory.CanNavigateBackward && categoryKey.Equals(category?.CategoryKey, StringComparison.InvariantCultureIgnoreCase));
            });
        }

        /// <summary>
        /// The query runs on the caller's thread, and only the swap of Category is posted to the
        /// dispatcher. The history entry is updated with the loaded category even when it does not
        /// become the shown one.
        /// </summary>
        private async Task LoadCategoryAndUpdateHistory(Guid applicationIdentifier, string categoryKey, bool setCurrent = true)
        {
            var category = await LoadCategory(applicationIdentifier, categoryKey);
            if (setCurrent)
            {
                var newCategory = category;
                Facades.Dispatcher.BeginInvoke(() =>
                {
                    Category?.UnHookValidation();
                    Category = newCategory;
                    Category.HookUpValidation();
                    Category.CreateBackup();
                    FilterSettings();
                });
            }

            navigationHistory.UpdateCategory(category);
        }

        /// <summary>
        /// Matches application id and the whole key, ignoring case, and descends only through items
        /// whose application id already matches.
        /// </summary>
        private bool MenuHasCategory(ObservableCollection<ApplicationSettingMenuItem> menuItems, Guid applicationIdentifier, string categoryKey)
        {
            return menuItems.Any(item =>
                    item.ApplicationIdentifier.Equals(applicationIdentifier)
                        && ((item.CategoryKey != null && item.CategoryKey.Equals(categoryKey, StringComparison.InvariantCultureIgnoreCase))
                            || MenuHasCategory(item.Children, applicationIdentifier, categoryKey)));
        }

        public void TryToSelectMenuItem(Guid applicationIdentifier, string categoryKey)
        {
            SelectMenuItem(LeftMenu.NullAsEmpty(), applicationIdentifier, categoryKey);
        }

        /// <summary>
        /// Checks a whole menu level before descending. It compares the part of each menu key
        /// before ':' ignoring case, so "SHARED" selects the item with key "shared:2". It stops at
        /// the first match.
        /// </summary>
        private bool SelectMenuItem(IEnumerable<ApplicationSettingMenuItem> menuItems, Guid applicationIdentifier, string categoryKey)
        {
            var menuItem = menuItems.FirstOrDefault(item => item.ApplicationIdentifier.Equals(applicationIdentifier) && item.CategoryKey != null && item.CategoryKey.Split(':')[0].Equals(categoryKey, StringComparison.InvariantCultureIgnoreCase));
            if (menuItem != null)
            {
                menuItem.IsSelected = true;
                return true;
            }

            foreach (var item in menuItems)
            {
                if (SelectMenuItem(item.Children, applicationIdentifier, categoryKey))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// ListCollectionView.CustomSort takes a non-generic IComparer, so this adapter pulls
        /// linktext out of each ExpandoObject and hands it to NaturalSortComparer. A null item
        /// compares as an empty string.
        /// </summary>
        private class ObjectListNaturalSort : IComparer
        {
            private readonly NaturalSortComparer naturalSortComparer;
            public ObjectListNaturalSort()
            {
                naturalSortComparer = new NaturalSortComparer();
            }

            public int Compare(object x, object y)
            {
                dynamic first = x as ExpandoObject;
                dynamic second = y as ExpandoObject;
                return naturalSortComparer.CompareTo(first?.linktext?.ToString() ?? string.Empty, second?.linktext?.ToString() ?? string.Empty);
            }
        }

        private void FileUploadAction(ApplicationSettingModel item)
        {
            // Picks the file filter from the multiline type: XML, JSON, or text files otherwise.
            string filter = item.MultilineConstraintSpecification?.MultilineType == ApplicationSettingMultilineTypeEnum.Xml ? "Xml files (*.xml)|*.xml" : item.MultilineConstraintSpecification?.MultilineType == ApplicationSettingMultilineTypeEnum.Json ? "Json files (*.json)|*.json" : "Text files (*.text)|*.txt";
            var openFileDialog = new OpenFileDialog
            {
                Title = "File to be uploaded",
                Filter = filter,
                Multiselect = false,
            };
            var result = openFileDialog.ShowDialog();
            if (result == true)
            {
                using (StreamReader streamReader = new StreamReader(openFileDialog.FileName))
                {
                    // The whole file replaces EditString as one string, and validation is started
                    // without being awaited.
                    item.EditString = streamReader.ReadToEnd();
                    item.ValidateAsync();
                }
            }
        }

        /// <summary>
        /// Resets one setting to its default, merges the array rows, and marks the setting as
        /// changed only when the value differs from DbValue.
        /// </summary>
        private void ClearSettingAction(ApplicationSettingModel s)
        {
            s.SetDefaultValue();
            FixArrayListIfNecessary(s, false);
            s.IsChanged = s.DbValue != s.ValueString;
        }
    }
}
