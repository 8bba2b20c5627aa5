/*
 * Builds the System Setup tile shown by the base widget. The constructor sets the localized title,
 * then the background and six icon avatars, all loaded from images in this assembly. DisplayUri
 * points the base widget at the "SystemSetupShell" view. thisAssemblyName has to be set before the
 * background and icons are loaded, because ResourceHelper.GetBitmap resolves each relative URI
 * against that assembly name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Windows.Media.Imaging;
using Ascom.Unite.Presentation.Common.ViewModels;
using Ascom.Unite.Presentation.ViewModels;
using Ascom.Unite.Presentation.WPF.ViewModels;
using Ascom.Unite.Presentation.SystemSetup.Resources;

using Prism.Events;
using Prism.Regions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    /// <summary>
    /// System Setup widget View Model.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SystemSetupWidgetViewModel : ApplicationWidgetViewModel
    {
        #region Private Constants

        /// <summary>
        /// DisplayUri is built from this relative name, so it must match the name the shell view is
        /// registered under.
        /// </summary>
        private const string SystemSetupShellUrl = "SystemSetupShell";
        private const string SystemSetupDevicesIconPng = "system_setup_devices.png";
        private const string SystemSetupInfrastructureIconPng = "system_setup_infrastructure.png";
        private const string SystemSetupIntegrationsIconPng = "system_setup_integrations.png";
        private const string SystemSetupLocationsIconPng = "system_setup_locations.png";
        private const string SystemSetupOrganizationsIconPng = "system_setup_organizations.png";
        private const string SystemSetupUsersIconPng = "system_setup_users.png";
        private const string SystemSetupApplicationsIconPng = "system_setup_applications.png";
        private const string ResourcesSystemconfigurationBackgroundJpg = "Images/WidgetImages/systemconfiguration.jpg";

        #endregion Private Constants

        #region Private Fields

        /// <summary>
        /// This is the simple assembly name that ResourceHelper.GetBitmap needs to find images
        /// inside this assembly.
        /// </summary>
        private readonly string thisAssemblyName;

        private BitmapImage background;
        private string title;
        private ObservableCollection<Avatar> systemIcons = new ObservableCollection<Avatar>();
        private List<string> urls;

        #endregion Private Fields

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSetupWidgetViewModel" /> class.
        /// </summary>
        /// <param name="eventAggregator">Event aggregator.</param>
        /// <param name="regionManager">Region manager.</param>
        [ImportingConstructor]
        public SystemSetupWidgetViewModel(IEventAggregator eventAggregator, IRegionManager regionManager)
            : base(eventAggregator, regionManager)
        {
            Title = LocalizationResource.WidgetItemTitle_SystemConfiguration;

            // The text before the first comma of the full name is kept, so "Foo, Version=...,
            // Culture=..." becomes "Foo".
            thisAssemblyName = Assembly.GetExecutingAssembly().FullName.Split(',')[0];
            // The relative path is resolved against thisAssemblyName, so this line must run after
            // that name is set.
            Background = ResourceHelper.GetBitmap(new Uri(ResourcesSystemconfigurationBackgroundJpg, UriKind.Relative), thisAssemblyName);
            LoadSystemConfigurationData();
        }
        #endregion Ctor

        #region Public Properties

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>
        /// The background.
        /// </value>
        public BitmapImage Background
        {
            get { return background; }
            set
            {
                background = value;
                // The expression overload raises PropertyChanged for "Background", so bound views
                // reload the image.
                this.OnPropertyChanged(() => Background);
            }
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                this.OnPropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Gets or sets the system icons.
        /// </summary>
        /// <value>
        /// The system icons.
        /// </value>
        public ObservableCollection<Avatar> SystemIcons
        {
            get
            {
                return systemIcons;
            }

            set
            {
                // Replacing the collection raises no PropertyChanged, so existing bindings keep
                // the old instance. Items added to the current collection are still seen, through
                // ObservableCollection's own notifications.
                systemIcons = value;
            }
        }

        /// <summary>
        /// Gets the display URI.
        /// </summary>
        /// <value>
        /// The display URI.
        /// </value>
        protected override Uri DisplayUri => new Uri(SystemSetupShellUrl, UriKind.Relative);

        /// <summary>
        /// The list is built on first read and cached in urls. Its order sets the order of the
        /// avatars in SystemIcons: infrastructure first and users last.
        /// </summary>
        private IEnumerable<string> Urls => urls ?? (urls = new List<string>()
        {
            SystemSetupInfrastructureIconPng,
            SystemSetupOrganizationsIconPng,
            SystemSetupLocationsIconPng,
            SystemSetupIntegrationsIconPng,
            SystemSetupDevicesIconPng,
            SystemSetupUsersIconPng
        });

        #endregion Public Properties

        #region Private Methods

        private void LoadSystemConfigurationData()
        {
            // Clearing first means a repeated call replaces the icons instead of adding
            // duplicates.
            SystemIcons.Clear();

            foreach (var url in Urls)
            {
                // For example, "system_setup_users.png" becomes
                // "Images/WidgetImages/system_setup_users.png". This one string is both loaded as
                // the bitmap and stored as the Avatar's Url.
                var absoluteUrl = $"Images/WidgetImages/{url}";
                var bitmapImage = ResourceHelper.GetBitmap(new Uri(absoluteUrl, UriKind.Relative), thisAssemblyName);
                SystemIcons.Add(new Avatar() { Bitmap = bitmapImage, Url = absoluteUrl });
            }
        }

        #endregion Private Methods
    }
}
