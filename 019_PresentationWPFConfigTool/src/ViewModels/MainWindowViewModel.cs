/*
 * Exported as one shared instance; the constructor takes an event aggregator but stores nothing
 * from it.
 */
using System.ComponentModel.Composition;
using Prism.Events;
using Prism.Mvvm;

namespace Presentation.WPF.ConfigTool.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MainWindowViewModel : BindableBase
    {
        [ImportingConstructor]
        public MainWindowViewModel(IEventAggregator eventAggregator)
        {
        }
    }
}
