using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using Ascom.Unite.Presentation.Facades.Models;
using Xunit;

namespace Part028.Tests
{
    // The work shift settings view model lives from start-up and hears every user role
    // notification, also while Users is the screen shown.
    public class UserRoleNotificationTests
    {
        /// <summary>
        /// Mono has no PresentationFramework. The view model holds a Dock and a
        /// CollectionViewSource, which these tests never use, so stand-ins of those names let it load.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterStandIns()
        {
            WpfStandIns.Answer("PresentationFramework", new[] { "System.Windows.Data.CollectionViewSource" }, new[] { "System.Windows.Controls.Dock" });
        }

        /// <summary>
        /// Where a failed async void handler throws: on WPF's dispatcher, which closes the app.
        /// </summary>
        private sealed class Dispatcher : SynchronizationContext
        {
            public Exception Thrown { get; private set; }

            public override void Post(SendOrPostCallback callback, object state)
            {
                try { callback(state); }
                catch (Exception e) { Thrown = e; }
            }
        }

        [Fact]
        public void AUserRoleSavedOnASiteWithoutAssignmentAreasHasNothingToRefresh()
        {
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            var viewModel = FormatterServices.GetUninitializedObject(typeof(WorkShiftSettingsShellViewModel));
            // The site's assignment areas as the unit list's load leaves them on a site without any.
            typeof(WorkShiftSettingsShellViewModel).GetField("activeAssignmentAreas", flags).SetValue(viewModel, new ObservableCollection<AssignmentAreaModel>());
            var dispatcher = new Dispatcher();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(dispatcher);
            try
            {
                // The handler of "UserRoleAdded", "UserRoleUpdated" and "UserRoleDeleted".
                typeof(WorkShiftSettingsShellViewModel).GetMethod("RefreshUserRoles", flags).Invoke(viewModel, new object[] { null });
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            Assert.Null(dispatcher.Thrown);
        }
    }
}
