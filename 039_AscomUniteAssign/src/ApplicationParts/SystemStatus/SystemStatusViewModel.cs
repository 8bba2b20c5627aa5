/*
 * Gathers diagnostic data for a status window: server host and port from app settings, the current
 * user with claims and assign organizations, and three lists built from the shell history. Those
 * lists are general entries without data-access events, exceptions, and data-access events.
 * Initialize takes a snapshot and subscribes to history additions and facade events; Unload must
 * be called to detach them. New entries are put at the top of the lists on the UI dispatcher, and
 * facade data-access events are recorded into the shell history. GetLog renders everything as one
 * text block.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Windows;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Data;
using Ascom.Unite.Assign.Data.Login;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Assign.ApplicationParts.SystemStatus
{
    public class SystemStatusViewModel: ViewModelBase
    {
        private ExceptionHistoryItem selectedErrorItem;
        private UserInfo currentUser;

        /// <summary>
        /// The collections exist before Initialize so bindings have targets even in the designer.
        /// </summary>
        public SystemStatusViewModel()
        {
            HistoryItems = new ObservableCollection<HistoryItem>();
            ErrorItems = new ObservableCollection<ExceptionHistoryItem>();
            DataAccessItems = new ObservableCollection<DataAccessHistoryItem>();
            Organizations = new ObservableCollection<OrganizationModel>();

            if (InDesignMode)
            {
                Host = "super.server.com";
                Port = 567;
                HistoryItems.AddRange(new HistoryItem[]
                {
                    new NavigationHistoryItem("Login"),
                    new DataInputHistoryItem<string>("LoginView", "UserName", "", "admin"),
                    new DataInputHistoryItem<string>("LoginView", "Password", "", "password"),
                    new UserActionHistoryItem("LoginView", "Login"),
                    new NavigationHistoryItem(nameof(ShellViewModel.GoToAssignmentsLoading)),
                    new NavigationHistoryItem(nameof(ShellViewModel.GoToOrganizationSelection)),
                    new ExceptionHistoryItem(new ArgumentNullException("SomeParam", "Must set some param"), "OrganizationSelectionView", "ErrorMitigation_RoleEmpty", "Initialize"),
                    new NavigationHistoryItem(nameof(ShellViewModel.GoToMain)),
                    new UserActionHistoryItem("OrganizationSelectionView", "SelectedUnit", "Unit A")
                });
                // Matches what Refresh does: exception entries appear both in the general list and
                // in the error list.
                ErrorItems.AddRange(HistoryItems.OfType<ExceptionHistoryItem>());
                DataAccessItems.AddRange(new DataAccessHistoryItem[]
                {
                    new DataAccessHistoryItem(DataAccessEventKind.Begin,"Begin GetUsers"),
                    new DataAccessHistoryItem(DataAccessEventKind.End,"End GetUsers")
                });
                SelectedErrorItem = ErrorItems[0];
            }
        }

        public override void Initialize(IShellViewModel svm, IUniteFacade facade)
        {
            base.Initialize(svm, facade);
            Host = ConfigurationManager.AppSettings["ServerUrl"];
            // int.Parse throws if ServerPort is missing or not numeric; because that happens
            // before the subscriptions below, no handlers are left attached.
            Port = int.Parse(ConfigurationManager.AppSettings["ServerPort"]);
            CurrentUser = UniteFacade.CurrentUser;
            // LoadOrganizations is async void and returns at its first await, so Organizations
            // fills in later.
            LoadOrganizations(CurrentUser);
            Refresh();
            // Selects the first exception, or null when there is none.
            SelectedErrorItem = ErrorItems.Any() ? ErrorItems[0] : default(ExceptionHistoryItem);
            this.ShellViewModel.History.Added += OnHistoryItemAdded;
            UniteFacade.PropertyChanged += UniteFacade_PropertyChanged;
            UniteFacade.DataAccessUpdated += UniteFacade_DataAccessUpdated;
            OnPropertyChanged(""); // update all properties, e.g. bindings for Content
        }

        /// <summary>
        /// Detaches the three handlers Initialize added; without this the history and facade keep
        /// updating this instance.
        /// </summary>
        public override void Unload()
        {
            base.Unload();
            this.ShellViewModel.History.Added -= OnHistoryItemAdded;
            UniteFacade.DataAccessUpdated -= UniteFacade_DataAccessUpdated;
            UniteFacade.PropertyChanged -= UniteFacade_PropertyChanged;
        }

        public ObservableCollection<HistoryItem> HistoryItems { get; }

        public ObservableCollection<ExceptionHistoryItem> ErrorItems { get; }

        public ExceptionHistoryItem SelectedErrorItem
        {
            get { return selectedErrorItem; }
            set { SetProperty(ref selectedErrorItem, value); }
        }

        public ObservableCollection<DataAccessHistoryItem> DataAccessItems { get; }

        public UserInfo CurrentUser
        {
            get { return currentUser; }
            set { SetProperty(ref currentUser, value); }
        }

        public string Host { get; private set; }

        public int Port { get; private set; }

        public ObservableCollection<OrganizationModel> Organizations { get; }

        /// <summary>
        /// Rebuilds every list from the full history in GetAll order, dropping anything previously
        /// inserted by the Added handler.
        /// </summary>
        public void Refresh()
        {
            HistoryItems.Clear();
            ErrorItems.Clear();
            DataAccessItems.Clear();
            var allItems = this.ShellViewModel.History.GetAll();
            HistoryItems.AddRange(allItems.Where(item => !(item is DataAccessHistoryItem)));
            ErrorItems.AddRange(allItems.OfType<ExceptionHistoryItem>());
            DataAccessItems.AddRange(allItems.OfType<DataAccessHistoryItem>());
        }

        public string GetLog()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine($"Host: {Host}, Port: {Port}");
            builder.AppendLine("-------------------------------------");
            builder.AppendLine("User & Access Rights");
            builder.AppendLine("-------------------------------------");
            builder.AppendLine($"User: {CurrentUser?.Givenname} {CurrentUser?.Sirname} {CurrentUser?.Username}");
            // Each organization is written as parent name, slash, name.
            builder.AppendLine("Organizations: " + Organizations.ToString(org => org.ParentName + "/" + org.Name));
            builder.AppendLine("Claims:");
            // Without a user no claims are written; NullAsEmpty also covers a null Claims list.
            CurrentUser?.Claims.NullAsEmpty().ForEach(claim => builder.AppendLine(claim.Type + ": " + claim.Value));
            builder.AppendLine("-------------------------------------");
            builder.AppendLine("Exceptions");
            builder.AppendLine("-------------------------------------");
            ErrorItems.ForEach(error => builder.AppendLine(error.ToString()));
            builder.AppendLine("-------------------------------------");
            builder.AppendLine("Navigation history");
            builder.AppendLine("-------------------------------------");
            // Exception entries were already printed above, so they are left out here.
            HistoryItems.Except(ErrorItems).ForEach(item => builder.AppendLine(item.ToString()));
            builder.AppendLine("-------------------------------------");
            builder.AppendLine("Data access history");
            builder.AppendLine("-------------------------------------");
            DataAccessItems.ForEach(item => builder.AppendLine(item.ToString()));
            return builder.ToString();
        }

#region Private members

        /// <summary>
        /// Organizations are fetched one at a time, and a null result becomes a placeholder named
        /// "-- unknown --". Example: ids 2 and 3, where 3 returns null, give organization 2 plus a
        /// placeholder with Id 3, sorted by name. Any exception stops loading, leaving the list
        /// empty.
        /// </summary>
        private async void LoadOrganizations(UserInfo user)
        {
            // remove all as we might call this method again to refresh
            Organizations.Clear();

            if (user == null) return;
            try
            {
                var orgList = new List<OrganizationModel>();
                foreach (var orgId in user.OrganizationIdsForAssign)
                {
                    var org = await UniteFacade.Organizations.GetOrganization(orgId);
                    orgList.Add(org ?? new OrganizationModel {Id = orgId, Name = "-- unknown --"});
                }

                // Items are added only after every fetch, so a half-loaded list is never shown.
                Organizations.AddRange(orgList.OrderBy(org=>org.Name));
            }
            catch
            {
            }
        }

        private void OnHistoryItemAdded(object sender, HistoryItem e)
        {
            // InvokeAsync queues the change on the UI thread, so the bound collections change
            // there whatever thread raised the event; inserting at 0 shows the newest entry first.
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                HistoryItems.Insert(0, e); // less problems after serizalizing if we insert at position 0
                if (e is ExceptionHistoryItem)
                {
                    ErrorItems.Insert(0, (ExceptionHistoryItem) e); // less problems after serizalizing if we insert at position 0
                }
                else if (e is DataAccessHistoryItem)
                {
                    DataAccessItems.Insert(0, (DataAccessHistoryItem) e); // less problems after serizalizing if we insert at position 0
                }
            });
        }

        private void UniteFacade_PropertyChanged(object sender, string e)
        {
            // A change of user or of the loaded state refreshes the user and reloads the
            // organizations on the dispatcher.
            if (e.OneOf(nameof(UniteFacade.CurrentUser), nameof(UniteFacade.IsLoaded)))
            {
                CurrentUser = UniteFacade.CurrentUser;
                Application.Current.Dispatcher.InvokeAsync(() => LoadOrganizations(CurrentUser));
            }
        }

        private void UniteFacade_DataAccessUpdated(object sender, DataAccessEventArgs e)
        {
            Application.Current.Dispatcher.InvokeAsync(() =>
            {
                // Records the facade's data-access event in the shell history on the UI thread.
                this.ShellViewModel.History.AddDataAccess(e.AccessEventKind, e.Message);
            });
        }
#endregion
    }
}
