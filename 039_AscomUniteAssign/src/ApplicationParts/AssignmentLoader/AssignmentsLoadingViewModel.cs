using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.Data;
using System;
using System.Threading.Tasks;

namespace Ascom.Unite.Assign.ApplicationParts.AssignmentLoader
{
    /// <summary>
    /// Starts loading the current unit's data at initialize time, mirrors progress into TotalData
    /// and CurrentData, then switches to the main view.
    /// </summary>
    public class AssignmentsLoadingViewModel : ViewModelBase
    {
        /// <summary>
        /// A nonzero default keeps the progress bar's range valid before the first progress event.
        /// </summary>
        private int _totalData = 1000;
        
        private int _currentData;

        public AssignmentsLoadingViewModel()
        {
            if (this.InDesignMode)
            {
                this.TotalData = 1000;
                this.CurrentData= 649;
            }
        }

        /// <summary>
        /// async void: exceptions must be caught here, since nothing awaits this call.
        /// </summary>
        public override async void Initialize(IShellViewModel shellViewModel, IUniteFacade uniteFacade)
        {
            base.Initialize(shellViewModel, uniteFacade);

            // Subscribe before starting the load so the earliest progress events are not missed.
            this.UniteFacade.LoadProgressUpdated += this.OnFacadeLoadProgressUpdated;

            // Wait a bit after load all assignments of the first unit to be more user friendly, there is no
            // point in removing the splash screen if the loading page is just going to show for 100 ms
            // The user will be surprised that the loading view will appear again after the splash screen has gone
            try
            {
                await this.UniteFacade.SetUnitAndReloadData(this.ShellViewModel.CurrentUnit);
                await Task.Delay(500);
                this.ShellViewModel.GoToMain();
            }
            catch (Exception ex)
            {
                // On failure the error is logged, the user is told which unit failed, and a blank
                // main view is shown instead.
                this.ShellViewModel.History.AddException(ex, "AssignmentsLoadingView", "Initialize");
                this.ShellViewModel.ShowInformationDialog(LocalizedResources.Strings.AssignmentLoader_LoadFail_Title, string.Format(LocalizedResources.Strings.AssignmentLoader_LoadFail_Message, this.ShellViewModel.CurrentUnit.Name), FeedbackKind.Error);
                this.ShellViewModel.GoToBlankMainView();
            }
        }

        public override void Unload()
        {
            this.UniteFacade.LoadProgressUpdated -= this.OnFacadeLoadProgressUpdated;
        }

        public int TotalData
        {
            get { return this._totalData; }
            set { this.SetProperty(ref this._totalData, value); }
        }

        public int CurrentData
        {
            get { return this._currentData; }
            set { this.SetProperty(ref this._currentData, value); }
        }

        private void OnFacadeLoadProgressUpdated(object sender, DataAccessProgressEventArgs e)
        {
            // Progress from other facade tasks is ignored so the bar tracks only this load.
            if (e.Task != "SetUnitAndReloadData")
            {
                return;
            }

            this.TotalData = e.Total;
            this.CurrentData = e.TotalNumberFetched;
        }
    }
}
