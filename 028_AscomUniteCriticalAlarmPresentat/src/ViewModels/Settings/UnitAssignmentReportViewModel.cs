/*
 * Loads the assignment report for one unit's current work shift and exposes it as flat, bindable
 * rows plus the shift's assignments. GetAssignmentsAndRender chains two asynchronous facade calls:
 * the report first, then the assignments for the report's shift id. Every UI-facing change is sent
 * through Dispatcher.BeginInvoke, and Render replaces the rows while keeping each row's
 * ShowAssignments state by name. A work-shift activation subscription reruns the load for the same
 * unit, but only when AutoRefresh is on, the view is not closed and the notification names the
 * displayed shift.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Extensions;
using Prism.Mvvm;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels.Settings
{
    public class UnitAssignmentReportViewModel : BindableBase
    {
        private string header;
        private UnitAssignmentReportModel currentUnitAssignmentReport;
        private bool autoRefresh;
        private readonly ObservableCollection<UnitAssignmentReportUIModel> reports = [];
        private readonly ObservableCollection<WorkShiftAssignmentModel> workShiftAssignments = [];
        /// <summary>
        /// Starts true so the view shows as busy until the first load finishes or fails.
        /// </summary>
        private bool isBusy = true;
        private bool showAssignments = true;

        public UnitAssignmentReportViewModel()
        {
            // Registered once per instance; the handler itself filters on AutoRefresh, IsClosed
            // and the shift id.
            PublishSubscribeFacade.Instance.Subscribe("WorkShiftActivated B1DBCF42-B3E1-45BE-A83A-C48F7DAD2BB5", OnWorkShiftActivated, false);
        }

        /// <summary>
        /// Kept so a refresh started by a notification reloads the same unit.
        /// </summary>
        public int UnitId { get; private set; }

        /// <summary>
        /// Set from outside; read only by OnWorkShiftActivated to ignore notifications.
        /// </summary>
        public bool IsClosed { get; set; }

        public string Header
        {
            get => header;

            set
            {
                header = value;
                OnPropertyChanged(() => Header);
            }
        }

        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                OnPropertyChanged(() => IsBusy);
            }
        }

        public bool AutoRefresh
        {
            get => autoRefresh;
            set
            {
                autoRefresh = value;
                OnPropertyChanged(() => AutoRefresh);
            }
        }

        public bool ShowAssignments
        {
            get => showAssignments;
            set
            {
                // The equality check skips the row walk and the change notification when the value
                // is unchanged. Rows created later by Render copy their old row's value by name
                // instead.
                if (showAssignments != value)
                {
                    showAssignments = value;
                    foreach (var c in Reports)
                    {
                        c.ShowAssignments = value;
                    }

                    OnPropertyChanged(() => ShowAssignments);
                }
            }
        }

        public ObservableCollection<UnitAssignmentReportUIModel> Reports => reports;

        public ObservableCollection<WorkShiftAssignmentModel> WorkShiftAssignments => workShiftAssignments;

        /// <summary>
        /// Assignments are cleared at once, but Reports keeps its old rows until Render replaces
        /// them, so the previous report stays visible while loading.
        /// </summary>
        public void GetAssignmentsAndRender(int unitId)
        {
            this.UnitId = unitId;
            this.IsBusy = true;
            this.workShiftAssignments.Clear();
            UserAssignmentFacade.Instance.GetAssignmentReportForUnit(unitId).ContinueWith(task1 =>
            {
                // On a faulted task the busy state is cleared and the failure is shown in the header.
                if (!task1.IsFaulted)
                {
                    // Stored before the second request because both the dispatcher callback and
                    // OnWorkShiftActivated read this field.
                    this.currentUnitAssignmentReport = task1.Result;

                    // A null report is treated as no active shift: the header says so and both
                    // lists are emptied.
                    if (this.currentUnitAssignmentReport is not null)
                    {
                        // The second request is keyed by the shift id of the report just received.
                        WorkShiftFacade.Instance.GetWorkShiftAssignmentsByWorkShift(this.currentUnitAssignmentReport.WorkShift.Id).ContinueWith(task2 =>
                        {
                            if (!task2.IsFaulted)
                            {
                                Dispatcher.BeginInvoke(() =>
                                {
                                    this.workShiftAssignments.AddRange(task2.Result);
                                    Render(this.currentUnitAssignmentReport);
                                    this.IsBusy = false;
                                });
                            }
                            else
                            {
                                Dispatcher.BeginInvoke(() => ShowLoadError(task2.Exception));
                            }
                        });
                    }
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            this.Header = "No active shift found!";
                            this.IsBusy = false;
                            this.Reports.Clear();
                            this.WorkShiftAssignments.Clear();
                        });
                    }
                }
                else
                {
                    Dispatcher.BeginInvoke(() => ShowLoadError(task1.Exception));
                }
            });
        }

        /// <summary>
        /// GetBaseException unwraps the AggregateException of a faulted task to its innermost
        /// error. A null error leaves the message part empty. Rows already shown are left in place.
        /// </summary>
        private void ShowLoadError(Exception error)
        {
            this.Header = "Failed to load the assignment report: " + error?.GetBaseException().Message;
            this.IsBusy = false;
        }

        private void Render(UnitAssignmentReportModel unitAssignmentReport)
        {
            var workShift = unitAssignmentReport.WorkShift;
            // Example result: "Night Started at: <short date>, active, not changed".
            this.Header = $"{workShift.Name} Started at: {workShift.Start.ToShortDateString()}, {(workShift.IsActive ? "active" : "inactive")}, {(workShift.IsChanged ? "changed" : "not changed")}";

            // Old rows are copied before the clear so their ShowAssignments state can be carried
            // over.
            var oldReport = this.Reports.ToList();
            var newReport = UnitAssignmentReportUIModel.FromModel(unitAssignmentReport);

            this.Reports.Clear();
            // The root built by FromModel is not shown; each of its children and that child's
            // hierarchy become rows.
            this.Reports.AddRange(newReport.Children.SelectMany(model => model.FlattenHierarchy(reportModel => reportModel.Children)));

            foreach (var report in this.Reports)
            {
                // Rows are matched by Name using the first hit, so all new rows sharing a name
                // take the first old row's state. New names keep the default from FromModel.
                var oldVersion = oldReport.FirstOrDefault(x => Equals(x.Name, report.Name));
                if (oldVersion is not null)
                {
                    report.ShowAssignments = oldVersion.ShowAssignments;
                }
            }
        }

        private void OnWorkShiftActivated(NotificationData data)
        {
            if (!this.AutoRefresh || this.IsClosed)
            {
                return;
            }

            var workShiftNotification = WorkShiftNotification.Parse(data);

            // With no report loaded, including after "No active shift found!", every notification
            // is ignored.
            if (this.currentUnitAssignmentReport is not null && workShiftNotification.WorkShiftId == this.currentUnitAssignmentReport.WorkShift.Id)
            {
                Dispatcher.BeginInvoke(() => this.GetAssignmentsAndRender(this.UnitId));
            }
        }
    }
}
