/*
 * Abstract list of infrastructure items that fills itself through the virtual Get, both on
 * construction and on RefreshAll.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Prism.Events;

namespace Ascom.Unite.Presentation.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public abstract class InfrastructureItemsViewModel : List<InfrastructureItemViewModel>
    {
        #region Constructors

        public InfrastructureItemsViewModel(IEventAggregator eventAggregator)
        {
            this.EventAggregator = eventAggregator;
            // Get runs before a derived constructor's body, so an override cannot yet see fields
            // that body sets.
            this.Get();
        }

        #endregion

        public IEventAggregator EventAggregator { get; set; }

        public virtual void RefreshAll()
        {
            this.Clear();
            this.Get();
        }

        protected virtual void Get()
        {
        }
    }
}
