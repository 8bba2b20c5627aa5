namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels.Rule
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Resources;
    using System.Threading.Tasks;

    using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Events;
    using Ascom.Unite.Presentation;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.Facades.Models.Rules;

    using Prism.Commands;
    using Prism.Events;

    /// <summary>
    /// The RouteNodeViewModel class.
    /// Extend the functionality of the RouteNodeModel class and encapsulate behavior and data needed
    /// for the concrete viewmodels.
    /// </summary>
    public class RouteNodeViewModel : RouteNodeModel
    {
        private readonly IEventAggregator eventAggregator;

        private readonly IRuleManagementFacade ruleManagementFacade;

        /// <summary>
        /// Supplies the text for the save and error dialogs from this assembly's localization
        /// resource.
        /// </summary>
        private readonly ResourceManager resourceManager = new ResourceManager("Ascom.Unite.CriticalAlarm.Presentation.Configuration.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

        private bool canEdit;

        private bool disableEdit;

        private string count;

        /// <summary>
        /// Holds the snapshot taken in Edit, which Cancel passes to Restore.
        /// </summary>
        private RouteNodeViewModel originalModel;

        /// <summary>
        /// The save completed statement.
        /// </summary>
        protected string RouteNodeSaveCompletedStatement;

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteNodeViewModel"/> class.
        /// </summary>
        public RouteNodeViewModel()
            : this(new EventAggregator(), RuleManagementFacade.Instance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteNodeViewModel"/> class.
        /// </summary>
        /// <param name="eventAggregator">
        /// The event aggregator.
        /// </param>
        /// <param name="ruleManagementFacade">
        /// The rule management facade.
        /// </param>
        public RouteNodeViewModel(IEventAggregator eventAggregator, IRuleManagementFacade ruleManagementFacade)
        {
            this.eventAggregator = eventAggregator;
            this.ruleManagementFacade = ruleManagementFacade;
            RouteNodeSaveCompletedStatement = "RouteNode.Save.Completed.Statement";
            this.CanEdit = true;
            // Every node on the same aggregator hears every edit-state change, including its own.
            eventAggregator.GetEvent<RouteNodeEditEvent>().Subscribe(this.NodeEditEvent);
            this.EditCommand = new DelegateCommand<RouteNodeViewModel>(this.Edit, this.CanExecuteEdit);
            this.CancelCommand = new DelegateCommand<RouteNodeViewModel>(this.Cancel, this.CanCancel);
            this.SaveCommand = new DelegateCommand<RouteNodeViewModel>(this.Save, this.CanSave);
        }

        /// <summary>
        /// Event handler for the route node edit action
        /// <param name="node">The route node view model</param>
        /// </summary>
        public void NodeEditEvent(RouteNodeViewModel node)
        {
            // DisableEdit is false only when another node has entered edit mode; any other event,
            // including this node's own, sets it to true.
            if (node != this && node.CanEdit == false)
            {
                this.DisableEdit = false;
            }
            else
            {
                this.DisableEdit = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether disable edit.
        /// </summary>
        public bool DisableEdit
        {
            get
            {
                return this.disableEdit;
            }

            set
            {
                // Always notifies, even when the value is unchanged.
                this.disableEdit = value;
                this.OnPropertyChanged(() => this.DisableEdit);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether can edit.
        /// </summary>
        public bool CanEdit
        {
            get
            {
                return this.canEdit;
            }

            set
            {
                if (this.canEdit != value)
                {
                    this.canEdit = value;
                    // The event is published before PropertyChanged, so listeners see the new
                    // CanEdit value first.
                    eventAggregator.GetEvent<RouteNodeEditEvent>().Publish(this);
                    this.OnPropertyChanged(() => this.CanEdit);
                }
            }
        }

        /// <summary>
        /// Gets or sets the count.
        /// </summary>
        public string Count
        {
            get
            {
                return this.count;
            }

            set
            {
                this.count = value;
                this.OnPropertyChanged(() => this.Count);
            }
        }

        /// <summary>
        /// Gets the edit command.
        /// </summary>
        public DelegateCommand<RouteNodeViewModel> EditCommand { get; private set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public DelegateCommand<RouteNodeViewModel> CancelCommand { get; private set; }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        public DelegateCommand<RouteNodeViewModel> SaveCommand { get; private set; }

        /// <summary>
        /// Gets or sets the original model.
        /// </summary>
        public RouteNodeViewModel OriginalModel
        {
            get
            {
                return this.originalModel;
            }

            set
            {
                this.originalModel = value;
            }
        }

        /// <summary>
        /// Check if the save button should be enabled.
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// True if save is possible.
        /// </returns>
        protected virtual bool CanSave(RouteNodeViewModel arg)
        {
            // CanEdit false means the node is being edited, so save and cancel are enabled only
            // during editing.
            return !this.canEdit;
        }

        /// <summary>
        /// Saves the current node view model.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        protected virtual void Save(RouteNodeViewModel node)
        {
            // Leaves edit mode before the service call, so the node is not editable while the save
            // is in progress.
            this.CanEdit = true;
            this.eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(true);

            // Empty entries are removed before Convert so they are not saved.
            this.CleanUp();

            // The continuation runs on the captured UI context, so a UI synchronization context is
            // required when Save is called.
            this.ruleManagementFacade.UpdateRouteNode(node.Convert()).ContinueWith(
                task =>
                    {
                        // After a failure the node is still out of edit mode and the commands are
                        // not refreshed.
                        if (task.IsFaulted)
                        {
                            Dispatcher.BeginInvoke(
                                () => CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "RouteNode.Update.Error.Statement", "RouteNode.Update.Error.Title", ModalDialogIconType.Warning));
                        }
                        else
                        {
                            this.SaveCommand.RaiseCanExecuteChanged();
                            this.EditCommand.RaiseCanExecuteChanged();
                            this.CancelCommand.RaiseCanExecuteChanged();
                            this.UpdateCount();
                            CommonDialogHelpers.ShowInformationDialog(this.resourceManager, "RouteNode.Save.Completed.Title", this.RouteNodeSaveCompletedStatement, ModalDialogIconType.Information);
                        }
                        
                        // Runs on both paths, so the busy indicator is always turned off.
                        this.eventAggregator.GetEvent<IntegrationIsBusyEvent>().Publish(false);
                    }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Check if the cancel button should be active.
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// True if cancel is allowed.
        /// </returns>
        private bool CanCancel(RouteNodeViewModel arg)
        {
            return !this.canEdit;
        }

        /// <summary>
        /// Update the count for the node view model. Override this function
        /// for the node view model to use.
        /// </summary>
        public virtual void UpdateCount()
        {
            this.Count = string.Empty;
        }

        /// <summary>
        /// Cancel the current view model mode and revert to old state.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        protected virtual void Cancel(RouteNodeViewModel node)
        {
            node.Restore(this.OriginalModel);
            this.SaveCommand.RaiseCanExecuteChanged();
            this.EditCommand.RaiseCanExecuteChanged();
            this.CancelCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Check if current viewmodel can be edit
        /// </summary>
        /// <param name="arg">
        /// The arg.
        /// </param>
        /// <returns>
        /// True if the current class type is not a RouteNodeViewModel
        /// </returns>
        protected bool CanExecuteEdit(RouteNodeViewModel arg)
        {
            // Only a derived node type can be edited; a plain RouteNodeViewModel argument gives
            // false, and a null argument gives true.
            return arg == null || (arg.GetType() == typeof(RouteNodeViewModel)) == false;
        }

        /// <summary>
        /// Enter edit mode for the current viewmodel.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        protected virtual void Edit(RouteNodeViewModel node)
        {
            // Setting CanEdit publishes the edit event, so the other nodes update their
            // DisableEdit.
            this.CanEdit = false;
            this.SaveCommand.RaiseCanExecuteChanged();
            this.EditCommand.RaiseCanExecuteChanged();
            this.CancelCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Cleanup the current viewmodel before saving
        /// </summary>
        protected virtual void CleanUp()
        {
        }

        /// <summary>
        /// Convert the current viewmodel to a route node model
        /// </summary>
        /// <returns>
        /// The RouteNodeModel
        /// </returns>
        protected virtual RouteNodeModel Convert()
        {
            // The base node is passed to the service as is; derived nodes map to their own model
            // type instead.
            return this;
        }

        /// <summary>
        /// Restore the data for viewmodel when entering cancel mode
        /// </summary>
        /// <param name="viewModel">
        /// The view model.
        /// </param>
        public virtual void Restore(RouteNodeViewModel viewModel)
        {
            // Leaving edit mode also publishes the edit event to the other nodes.
            this.CanEdit = true;
            this.Count = viewModel.Count;
        }
    }
}
