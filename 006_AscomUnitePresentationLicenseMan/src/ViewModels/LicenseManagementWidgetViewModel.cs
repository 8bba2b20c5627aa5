namespace Ascom.Unite.Presentation.LicenseManagement.ViewModels
{
    using System;
    using System.ComponentModel.Composition;
    using Ascom.Unite.Presentation.ViewModels;
    using Prism.Events;
    using Prism.Regions;

    /// <summary>
    ///  ViewModel for license management widget view.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LicenseManagementWidgetViewModel : ApplicationWidgetViewModel
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseManagementWidgetViewModel"/> class.
        /// </summary>
        [ImportingConstructor]
        public LicenseManagementWidgetViewModel(IEventAggregator eventAggregator, IRegionManager regionManager) : base(eventAggregator, regionManager)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the URI that will be displayed when the header is selected in the widget pop-up.
        /// </summary>
        protected override Uri DisplayUri
        {
            get
            {
                // Resolved by Prism navigation against the view exported under the same name.
                return new Uri(LicenseViewNames.LicenceManagementMain, UriKind.Relative);
            }
        }
        #endregion
    }
}
