namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    using System.Linq;
    using Ascom.Unite.Presentation.Events;
    using Ascom.Unite.Presentation.Facades;
    using Ascom.Unite.Presentation.SystemSetup.Models;
    using Ascom.Unite.Presentation.SystemSetup.NewModels;
    using Ascom.Unite.Services.DataContracts.Notification;
    using Prism.Commands;

    /// <summary>
    /// Command guards, notification handlers and the blank category row of the infrastructure page.
    /// </summary>
    public partial class InfrastructureViewModel
    {
        private DelegateCommand activeDirectoryCommand;

        /// <summary>
        /// Shows the first active directory of the site.
        /// </summary>
        public DelegateCommand ActiveDirectoryCommand => activeDirectoryCommand ??= new DelegateCommand(
            () => this.activeDirectoriesViewSource.View.MoveCurrentToFirst(),
            () => this.activeDirectories.Any());

        /// <summary>
        /// A module can be added once a site is selected.
        /// </summary>
        public bool CanAdd => this.selectedSite != null;

        private bool CanRefreshSingle() => this.SelectedModule != null;

        /// <summary>
        /// Synchronizes the selected module, or runs the import of the selected directory's groups.
        /// </summary>
        private void OnSynchronize()
        {
            if (this.SelectedModule != null)
            {
                this.SynchronizeModule(this.SelectedModule);
            }
            else if (this.ShouldEnableManualActiveDirectorySync)
            {
                this.eventAggregator.GetEvent<ActiveDirectoryRunImportEvent>().Publish(this.SelectedActiveDirectory);
            }
        }

        private bool CanSynchronize() => this.SelectedModule != null || this.ShouldEnableManualActiveDirectorySync;

        /// <summary>
        /// Only a module stuck in querying can be marked faulted.
        /// </summary>
        private bool CanFaultModule() => this.SelectedModule != null && this.SelectedModule.StuckInQuerying;

        private void OnEventMgtUpdated(NotificationData data) => Dispatcher.BeginInvoke(this.GetInfrastructureCards);

        private void OnImagePresentationServerUpdated(NotificationData data) => Dispatcher.BeginInvoke(this.GetInfrastructureCards);

        private void OnModuleDeleted(NotificationData data)
        {
            Dispatcher.BeginInvoke(() =>
            {
                var notification = ModuleNotification.Parse(data);
                var module = this.modules.SingleOrDefault(item => item.Id == notification.ModuleId);
                if (module != null)
                {
                    this.modules.Remove(module);
                }
            });
        }

        /// <summary>
        /// Adds a blank category row, in edit mode; a composite row starts with one blank part.
        /// </summary>
        private CategoryWithInUseIndicationNewModel CategoryAddNew(bool composite = false)
        {
            var category = new CategoryWithInUseIndicationNewModel { IsEditing = true, IsComposite = composite };
            this.categories.Add(category);
            if (composite)
            {
                this.CategoryAddOrDeleteBlankCompositePartIfNecessary(category);
            }

            return category;
        }
    }
}
