/*
 * Tracks site data loading progress, loaded state and the count of logged exceptions for the
 * footer, and exposes commands that delegate to the shell. Initialize subscribes to facade
 * progress and property changes and to history additions, then seeds the values, and Unload
 * removes those same three subscriptions. Initialize must run before any command executes, because
 * the commands read ShellViewModel when invoked.
 */
using System.Linq;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;

namespace Ascom.Unite.Assign.ApplicationParts.FooterBar
{
    public class FooterBarViewModel : ViewModelBase
    {
        private int totalData;
        private int currentData;
        private bool isDataLoaded;
        private int numberOfErrors;

        public FooterBarViewModel()
        {
            // Sample values so the designer shows partial progress, 76 of 100, and one error.
            if (InDesignMode)
            {
                TotalData = 100;
                CurrentData = 76;
                IsDataLoaded = false;
                NumberOfErrors = 1;
            }

            OpenAboutCommand = new Prism.Commands.DelegateCommand(() => ShellViewModel.OpenAboutDialog());
            OpenHistoryCommand = new Prism.Commands.DelegateCommand(() => ShellViewModel.OpenHistoryCommand.Execute());
            OpenHelpCommand = new Prism.Commands.DelegateCommand(() => ShellViewModel.OpenHelpWindow());
        }

        public override void Initialize(IShellViewModel shellViewModel, IUniteFacade facade)
        {
            base.Initialize(shellViewModel, facade);

            UniteFacade.LoadProgressUpdated += OnFacadeLoadProgressUpdated;
            UniteFacade.PropertyChanged += OnFacadePropertyChanged;

            ShellViewModel.History.Added += OnHistoryItemAdded;

            // Progress is seeded on a 0..100 scale: already loaded gives 100 of 100, otherwise 0
            // of 100, until the first ReloadSiteData progress event replaces both values with real
            // counts.
            IsDataLoaded = UniteFacade.IsLoaded;
            TotalData = 100;
            CurrentData = IsDataLoaded ? TotalData : 0;

            RefreshNumberOfErrors();
        }

        public override void Unload()
        {
            UniteFacade.LoadProgressUpdated -= OnFacadeLoadProgressUpdated;
            UniteFacade.PropertyChanged -= OnFacadePropertyChanged;

            ShellViewModel.History.Added -= OnHistoryItemAdded;
        }

        private void OnFacadePropertyChanged(object sender, string propertyName)
        {
            if (propertyName == nameof(UniteFacade.IsLoaded))
            {
                IsDataLoaded = UniteFacade.IsLoaded;
            }
        }

        /// <summary>
        /// Only progress from ReloadSiteData is shown; other facade tasks are ignored so they do
        /// not move the footer's counters. For example, Total 250 and TotalNumberFetched 80 yield
        /// 80 of 250.
        /// </summary>
        private void OnFacadeLoadProgressUpdated(object sender, DataAccessProgressEventArgs e)
        {
            if (e.Task != nameof(UniteFacade.ReloadSiteData))
            {
                return;
            }

            TotalData = e.Total;
            CurrentData = e.TotalNumberFetched;
        }

        private void OnHistoryItemAdded(object sender, HistoryItem item)
        {
            RefreshNumberOfErrors();
        }

        public Prism.Commands.DelegateCommand OpenHelpCommand { get; }

        public Prism.Commands.DelegateCommand OpenHistoryCommand { get; }

        public Prism.Commands.DelegateCommand OpenAboutCommand { get; }

        public int TotalData
        {
            get => totalData;
            set => SetProperty(ref totalData, value, () => TotalData);
        }

        public int CurrentData
        {
            get => currentData;
            set => SetProperty(ref currentData, value, () => CurrentData);
        }

        public bool IsDataLoaded
        {
            get => isDataLoaded;
            set => SetProperty(ref isDataLoaded, value, () => IsDataLoaded);
        }

        public int NumberOfErrors
        {
            get => numberOfErrors;
            set => SetProperty(ref numberOfErrors, value, () => NumberOfErrors);
        }

        /// <summary>
        /// Recounts over the whole history each time an item is added, e.g. a history of five items
        /// with two ExceptionHistoryItem entries gives 2.
        /// </summary>
        private void RefreshNumberOfErrors()
        {
            NumberOfErrors = ShellViewModel.History.GetAll().Count(item => item is ExceptionHistoryItem);
        }
    }
}
