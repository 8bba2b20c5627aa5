/*
 * Code-behind for a shared, name-exported placeholder view that only loads its XAML and has no
 * view model.
 */
using System.ComponentModel.Composition;
using Prism.Wpf;

namespace Ascom.Unite.Presentation.SystemSetup.Views.Synchronization
{
    [ViewExport("SynchronizationNotImplemented")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SynchronizationNotImplemented
    {
        public SynchronizationNotImplemented()
        {
            InitializeComponent();
        }
    }
}
