/*
 * Drives a shared dashboard widget that shows a localized title, a background image loaded from
 * this assembly's resources, and the name and work-shift strategy of the selected organization.
 * Organization changes come from two sources: the cached last selection, read once at
 * construction, and the OrganizationSelectedEvent subscription. Both feed RefreshUnit, whose
 * property setters also raise change notices for the computed IsEnabled flag. The overridden URI
 * and region-name properties hand the base class the shell view, the regions and the content view
 * it navigates to.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Media.Imaging;
using Ascom.Unite.CriticalAlarm.Presentation.Events;
using Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.Resources;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Events;
using Prism.Mef.Modularity;
using Prism.Regions;

namespace Ascom.Unite.CriticalAlarm.Presentation.PatientAssignment.ViewModels
{
    /// <summary>
    /// The Shared creation policy gives one instance per MEF container, so the subscription and
    /// unit state last as long as that container.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PatientAssignmentWidgetViewModel : WorkShiftWidgetViewModelBase
    {
        /// <summary>
        /// One static instance is shared by every widget and exposed through the
        /// LocalizationResource property so views can bind to its strings.
        /// </summary>
        private readonly static LocalizationResource TheLocalizationResource = new LocalizationResource();
        private const string ResourcesStaffassignmentBackgroundJpg = "Resources/staffassignment.jpg";
        private BitmapImage background;

        private string title;

        private string unitName;

        private WorkShiftStrategy strategy;


        [ImportingConstructor]
        public PatientAssignmentWidgetViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastOrganizationSelectedEvent lastOrganization) 
            : base(eventAggregator, regionManager)
        {
            // The subscription is made before the cached selection is replayed below, so any later
            // selection also reaches RefreshUnit.
            eventAggregator.GetEvent<OrganizationSelectedEvent>().Subscribe(RefreshUnit);
            Title = LocalizationResource.WidgetItemTitle_StaffAssignment;

            var assembly = Assembly.GetExecutingAssembly();
            var assemblyName = assembly.FullName.Split(',')[0];
            Background = ResourceHelper.GetBitmap(new Uri(ResourcesStaffassignmentBackgroundJpg, UriKind.Relative), assemblyName);

            // This replays a selection made before the widget existed, so a widget created late
            // still shows the unit.
            if (lastOrganization.Payload != null)
            {
                RefreshUnit(lastOrganization.Payload);
            }
        }

        public LocalizationResource LocalizationResource
        {
            get { return TheLocalizationResource; }
        }

        /// <summary>
        /// The flag is computed, not stored. For example, UnitName "Ward" with Strategy
        /// GroupAssignment gives false, and with any other strategy it gives true. A null or empty
        /// name always gives false.
        /// </summary>
        public bool IsEnabled => !string.IsNullOrEmpty(UnitName) && Strategy != WorkShiftStrategy.GroupAssignment;
            

        public BitmapImage Background
        {
            get { return background; }
            set
            {
                background = value;
                OnPropertyChanged(() => Background);
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged(() => Title);
            }
        }

        public string UnitName
        {
            get { return unitName; }
            set
            {
                unitName = value;
                OnPropertyChanged(() => UnitName);
                // IsEnabled depends on this value but has no setter of its own, so its change
                // notice must be raised here.
                OnPropertyChanged(() => IsEnabled);
            }
        }

        public WorkShiftStrategy Strategy
        {
            get { return strategy; }
            set
            {
                strategy = value;
                OnPropertyChanged(() => Strategy);
                // As with UnitName, the computed IsEnabled flag is re-announced whenever the
                // strategy changes.
                OnPropertyChanged(() => IsEnabled);
            }
        }

        protected override Uri DisplayUri => new Uri("PatientAssignmentShell", UriKind.Relative);

        protected override string WorkShiftRegionName => "PatientAssignmentWorkShiftRegion";

        protected override string WorkShiftContentRegionName => "PatientAssignmentContentRegion";

        protected override Uri WorkShiftContentDisplayUri => new Uri("PatientAssignment", UriKind.Relative);

        public void RefreshUnit(OrganizationWithParentLightModel organization)
        {
            // A null organization resets Strategy to Undefined and UnitName to null, which turns
            // IsEnabled off. Each setter raises its own IsEnabled notice, so one refresh raises
            // two of them.
            Strategy = organization == null ? WorkShiftStrategy.Undefined : organization.Strategy;
            UnitName = organization?.Name;
        }

        protected override void AfterNavigateCallback()
        {
        }
    }
}
