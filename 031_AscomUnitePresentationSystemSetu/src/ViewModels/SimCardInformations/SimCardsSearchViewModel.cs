/*
 * Publishes the entered search text as a SimCardsSearchEvent and repeats that search whenever
 * system setup navigates to the "Devices" page. The constructor wires both paths, so no call order
 * is needed after construction.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.Common.CompositeEvents;
using Ascom.Unite.Presentation.SystemSetup.CompositeEvents;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.SimCardInformations
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SimCardsSearchViewModel : BindableBase
    {
        private const string PageNameDevices = "Devices";
        private string searchText = string.Empty;

        [ImportingConstructor]
        public SimCardsSearchViewModel(IEventAggregator eventAggregator)
        {
            // The lambda reads SearchText when the command runs, so the latest stored text is
            // published, not the value at construction.
            SearchCommand = new DelegateCommand(() => eventAggregator.GetEvent<SimCardsSearchEvent>().Publish(SearchText));
            eventAggregator.GetEvent<SystemSetupNavigationEvent>().Subscribe(NavigatedTo);
        }

        public string SearchText
        {
            get => searchText;
            set => searchText = value;
        }

        public DelegateCommand SearchCommand { get; private set; }

        public void NavigatedTo(string obj)
        {
            // Any other page name is ignored, so only a switch to "Devices" publishes the stored
            // text again.
            if (obj.Equals(PageNameDevices))
            {
                this.SearchCommand.Execute();
            }
        }
    }
}
