namespace Ascom.AssignmentReport.Presentation.Module.WPF.ViewModels
{
    using System;
    using System.ComponentModel.Composition;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Windows.Media.Imaging;
    using Ascom.AssignmentReport.Presentation.Module.WPF.Resources;
    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.ViewModels;
    using Microsoft.Practices.ServiceLocation;
    using Prism.Events;
    using Prism.Regions;

    /// <summary>
    /// The application widget view model.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class AssignmentReportWidgetViewModel : ApplicationWidgetViewModel
    {
        #region Static Fields

        /// <summary>
        /// The resources staffassignment background JPG.
        /// </summary>
        private const string ResourcesStaffassignmentBackgroundJpg = "Images/WidgetBackground.png";

        /// <summary>
        /// The the localization resource.
        /// </summary>
        private static readonly LocalizationResource TheLocalizationResource = new LocalizationResource();

        #endregion

        #region Fields

        /// <summary>
        /// The assignment report view model.
        /// </summary>
        private readonly AssignmentReportViewModel assignmentReportViewModel;

        /// <summary>
        /// The background.
        /// </summary>
        private BitmapImage background;

        /// <summary>
        /// The is enabled.
        /// </summary>
        private bool isEnabled;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AssignmentReportWidgetViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="regionManager">
        /// The region manager.
        /// </param>
        /// <param name="lastSiteSelectedEvent">The last site selected event.</param>
        [ImportingConstructor]
        public AssignmentReportWidgetViewModel(
            IEventAggregator eventAggregator,
            IRegionManager regionManager,
            LastSiteSelectedEvent lastSiteSelectedEvent)
            : base(eventAggregator, regionManager)
        {
            // The second argument is the assembly's short name, the part of its full name before
            // the first comma, so the image is resolved inside this module's assembly.
            this.Background = ResourceHelper.GetBitmap(new Uri(ResourcesStaffassignmentBackgroundJpg, UriKind.RelativeOrAbsolute), Assembly.GetExecutingAssembly().FullName.Split(',')[0]);
            // The report view model is taken from the service locator rather than imported, so the
            // widget and the report share whatever instance the container hands out.
            this.assignmentReportViewModel = ServiceLocator.Current.GetInstance<AssignmentReportViewModel>();

            // Every property change on the report view model re-evaluates the tile state, not only
            // changes to the organization count; the handler is never removed, so it lives as long
            // as the report view model.
            this.assignmentReportViewModel.PropertyChanged += (sender, args) =>
            {
                // The tile is enabled only when at least one organization is available; a count of
                // zero or less disables it.
                this.IsEnabled = this.assignmentReportViewModel.OrganizationsCount > 0;
            };
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                this.isEnabled = value;
                // Raised on every set, even when the value does not change, because the handler
                // above reassigns it on any report property change.
                this.OnPropertyChanged(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Gets the localization resource.
        /// </summary>
        public LocalizationResource LocalizationResource
        {
            get
            {
                return TheLocalizationResource;
            }
        }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        public BitmapImage Background
        {
            get
            {
                return this.background;
            }

            set
            {
                this.background = value;
                this.OnPropertyChanged(() => this.Background);
            }
        }

        /// <summary>
        /// Gets the display uri.
        /// </summary>
        protected override Uri DisplayUri
        {
            get
            {
                // Relative URI built from the view name the module registers for navigation; the
                // two must stay equal.
                return new Uri(ViewNames.AssignmentReport, UriKind.Relative);
            }
        }

        #endregion
    }
}
