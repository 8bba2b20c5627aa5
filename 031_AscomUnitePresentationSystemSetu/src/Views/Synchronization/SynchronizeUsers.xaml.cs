/*
 * Shared view for synchronizing users, which keeps the ListSyncUsers selection in step with
 * SynchronizeUsersViewModel. A user selection change passes the count and the selected items to
 * the view model. When the view model sets SelectAll to true, the view selects every list item and
 * reports once. The ViewModel setter moves the PropertyChanged subscription whenever the
 * DataContext is replaced.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Common.Enums;
using Ascom.Unite.Presentation.Controls.OrganizationTreeView;
using Ascom.Unite.Presentation.Facades.Enums;
using Ascom.Unite.Presentation.LoggingHelper;
using Ascom.Unite.Presentation.Properties;
using Ascom.Unite.Presentation.SystemSetup.ViewModels.Synchronization;
using Ascom.Unite.Services.Commands;

namespace Ascom.Unite.Presentation.SystemSetup.Views.Synchronization
{
    [ViewExport("SynchronizeUsers")]
    [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1003:SymbolsMustBeSpacedCorrectly", Justification = "Copied from open source project.")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SynchronizeUsers : UserControl
    {
        /// <summary>
        /// This flag suppresses OnSelectionChanged while ViewModelPropertyChanged adds items one at
        /// a time, so the view model sees only the finished selection.
        /// </summary>
        private bool codeSelecting = false;
        private int oldSelectionIndex = -1;

        [Import]
        public SynchronizeUsersViewModel ViewModel
        {
            get => DataContext as SynchronizeUsersViewModel;
            set
            {
                if (DataContext != null)
                {
                    ViewModel.PropertyChanged -= ViewModelPropertyChanged;
                }

                DataContext = value;

                if (DataContext != null)
                {
                    ViewModel.PropertyChanged += ViewModelPropertyChanged;
                }
            }
        }
        
        public SynchronizeUsers()
        {
            InitializeComponent();
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null check skips selection events raised while no view model is set.
            if (!codeSelecting && ViewModel != null)
            {
                ViewModel.SelectedCount = ListSyncUsers.SelectedItems.Count;
                ViewModel.SyncUserSelectionChanged(ListSyncUsers.SelectedItems);
            }
        }
        
        private void ListOrganizationsSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.SelectAll) && ViewModel.SelectAll)
            {
                codeSelecting = true;
                ListSyncUsers.SelectedItems.Clear();
                foreach (var selectedItem in ListSyncUsers.Items)
                {
                    ListSyncUsers.SelectedItems.Add(selectedItem);
                }

                codeSelecting = false;

                // Null arguments are passed because the handler reads only ListSyncUsers, and the
                // view model receives the full count and items in one call.
                OnSelectionChanged(null, null);
            }
        }
    }
}
