/*
 * Abstract base for one infrastructure item in a list, holding its id, name, address and run
 * state, and shown through two Prism regions. The constructor keeps two view names, and Navigate
 * asks the region manager to show the summary view and then the information view. Name, Address
 * and State notify only on a real change.
 */
#region

using System;
using System.ComponentModel.Composition;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Prism.Mvvm;
using Prism.Regions;

#endregion

namespace Ascom.Unite.Presentation.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public abstract class InfrastructureItemViewModel : BindableBase
    {
        private string name;
        private string address;

        private ModuleStateKind state;

        #region Constructors

        public InfrastructureItemViewModel(string summaryViewName, string infrastructureViewName)
        {
            this.summaryViewName = summaryViewName;
            // The second argument feeds the information region in Navigate.
            this.informationViewName = infrastructureViewName;
            this.state = ModuleStateKind.Started;
        }

        #endregion

        private string summaryViewName { get; }

        private string informationViewName { get; }

        /// <summary>
        /// Plain auto-property; setting it raises no change notification.
        /// </summary>
        public int ModelId { get; set; }

        public string Name
        {
            get => this.name;
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.OnPropertyChanged(() => this.Name);
                }
            }
        }

        public string Address
        {
            get => this.address;
            set
            {
                if (this.address != value)
                {
                    this.address = value;
                    this.OnPropertyChanged(() => this.Address);
                }
            }
        }

        /// <summary>
        /// Changing State raises notifications for State and then StateImage; setting the current
        /// value raises neither.
        /// </summary>
        public ModuleStateKind State
        {
            get => this.state;
            set
            {
                if (this.state != value)
                {
                    this.state = value;
                    this.OnPropertyChanged(() => this.State);
                    this.OnPropertyChanged(() => this.StateImage);
                }
            }
        }

        /// <summary>
        /// Computed from State; a change notification is raised for it when State changes.
        /// </summary>
        public Uri StateImage => ModuleStateImageUri.Get(this.State);

        public void Navigate(IRegionManager regionManager)
        {
            // The view names become relative URIs for the two fixed region names, and the summary
            // region is requested first.
            regionManager.RequestNavigate(
                "InfrastructureSummaryRegion",
                new Uri(this.summaryViewName, UriKind.Relative));
            regionManager.RequestNavigate(
                "InfrastructureInformationRegion",
                new Uri(this.informationViewName, UriKind.Relative));
        }

        /// <summary>
        /// Does nothing by default; a derived item may override it.
        /// </summary>
        public virtual void Refresh()
        {
        }
    }
}
