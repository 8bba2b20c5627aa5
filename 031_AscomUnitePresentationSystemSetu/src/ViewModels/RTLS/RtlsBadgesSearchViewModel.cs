/*
 * Publishes the current badge search text as an RTLS badge search event, both when the search
 * command runs and when system setup navigation reports the "Devices" page.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.RTLS
{
    using System.ComponentModel.Composition;

    using Ascom.Unite.Presentation.Common.CompositeEvents;
    using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;

    using Prism.Commands;
    using Prism.Events;
    using Prism.Mvvm;

    /// <summary>
    /// With a shared creation policy, MEF gives every importer the same instance, so the entered
    /// search text is kept across navigations.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class RtlsBadgesSearchViewModel : BindableBase
    {
        private const string PageNameDevices = "Devices";

        private string searchText = string.Empty;

        [ImportingConstructor]
        public RtlsBadgesSearchViewModel(IEventAggregator eventAggregator)
        {
            this.SearchCommand = new DelegateCommand(() =>
            {
                // SearchText is read when the command runs, so an untouched box publishes an empty
                // string.
                eventAggregator.GetEvent<RtlsBadgesSearchEvent>().Publish(this.SearchText);
            });

            eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(this.NavigatedTo);
        }

        public string SearchText
        {
            get => this.searchText;
            set => this.searchText = value;
        }

        public DelegateCommand SearchCommand { get; private set; }

        public void NavigatedTo(string obj)
        {
            // The comparison is ordinal and case-sensitive, so "devices" does not match, and a
            // null page name throws.
            if (obj.Equals(PageNameDevices))
            {
                this.SearchCommand.Execute();
            }
        }
    }
}
