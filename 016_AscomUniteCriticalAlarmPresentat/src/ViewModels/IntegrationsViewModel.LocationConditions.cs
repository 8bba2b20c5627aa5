/*
 * Loads, orders and displays the location conditions of the selected integration organization. It
 * also keeps the event-kind checkboxes and the location licence count in step with the user's
 * edits, and deletes integrations. A refresh clears the collection, fetches locations from
 * AlarmManagementFacade, and then feeds them to AddLocationsWithCondition on the dispatcher. That
 * method filters the locations to the organization, normalises their levels, sorts them, converts
 * them to GUI models and attaches PropertyChanged handlers. The handlers recompute the tri-state
 * event kinds, adjust LicensesLeft, and mark the list as changed so the save command can
 * re-evaluate.
 */
using AutoMapper;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Converters;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Services.DataContracts;
using Ascom.Unite.Services.DataContracts.ServiceFaults;
using Ascom.Unite.UtilityLibrary.Comparers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;

using Prism.Mvvm;
using Prism.Regions;

using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels
{
	/// <summary>
	/// Integrations view model class.
	/// Provides public interface to maintain integrations.
	/// </summary>
	public partial class IntegrationsViewModel : BindableBase, IConfirmNavigationRequest, INavigationAware, INotifyServiceFaultInfo
	{

		#region Private methods

		private void RefreshLocationConditionsAndCatchNets()
		{
			// Clearing first means stale rows and their handlers are gone even when the method
			// returns early below.
			this.ClearLocationsWithCondition();

			if (this.SelectedIntegration == null || this.SelectedIntegrationOrganization == null) return;

			if (this.SelectedIntegrationOrganization.Kind == OrganizationKindModel.Custom || this.SelectedIntegrationOrganization.Kind == OrganizationKindModel.Custom)
			{
				this.eventCatchNetProcedureCollection.ClearWithNotification();
				return;
			}

			// The first continuation only fills the list on success. The second continuation runs
			// whatever the fetch outcome, so IsBusy is always reset and catch nets are refreshed
			// after the list.
			this.IsBusy = true;

			AlarmManagementFacade.Instance.GetLocationsWithConditionByOrganization(this.selectedIntegration.Id, this.selectedIntegrationOrganization.Id)
				.ContinueWith(task => { if (task.Status == TaskStatus.RanToCompletion) { Dispatcher.BeginInvoke(() => { this.AddLocationsWithCondition(task.Result); }); } })
				.ContinueWith(completed => { Dispatcher.BeginInvoke(() => { this.IsBusy = false; this.RefreshCatchNetProcedures(); }); });
		}

		private void ClearLocationsWithCondition()
		{
			// Handlers must be detached before Clear, because detaching walks the current items;
			// once the collection is emptied the old models could no longer be reached.
			this.ResetIsEnabledPropertyChangedEventHandlers();
			this.locationsWithConditionCollection.Clear();
			this.SetEventKindsState();
		}

		/// <summary>
		/// Builds the display order level by level, passing the remaining items and the output list
		/// to BuildTree after each added location.
		/// </summary>
		private IEnumerable<LocationWithConditionModel> SortLocationsWithConditions(IEnumerable<LocationWithConditionModel> conditionlist)
		{
			var locationsList = conditionlist.ToList();
			var locationsWithConditions = new List<LocationWithConditionModel>();

			while (locationsList.Count > 0)
			{
				// Each pass takes the lowest remaining level, so the loop ends once every item has
				// been removed here or by BuildTree.
				var minLevel = locationsList.Min(l => l.Level);

				// OrderBy buffers its source on first enumeration, so removing items from
				// locationsList inside this loop does not disturb the iteration.
				foreach (var location in locationsList.Where(l => l.Level == minLevel).OrderBy(l => l.Name, new NaturalSortComparer()))
				{
					locationsWithConditions.Add(location);
					var index = locationsList.IndexOf(location);
					locationsList.RemoveAt(index);
					BuildTree(location, locationsList, locationsWithConditions);
				}
			}

			return locationsWithConditions;
		}

		private void AddLocationsWithCondition(IEnumerable<LocationWithConditionModel> locationsWithConditionToAdd)
		{
			this.ClearLocationsWithCondition();

			if (this.selectedIntegrationOrganization != null)
			{
				// Only locations whose primary organization is the selected one are kept; the rest
				// of the fetched result is dropped.
				var organization = locationsWithConditionToAdd.Where(l => l.PrimaryOrganizationId == this.selectedIntegrationOrganization.Id).ToList();

				this.ChangeLevelForOrphanedLocations(organization);

				// When hiding, rows are filtered after conversion, so only locations that received
				// a Condition appear.
				if (this.hideLocationsWithoutConditions)
				{
					this.locationsWithConditionCollection.AddRange(this.SortLocationsWithConditions(organization).Select(item => LocationWithConditionGuiConverter.Convert(item, this.EventKinds)).Where(x => x.Condition != null));
				}
				else
				{
					this.locationsWithConditionCollection.AddRange(this.SortLocationsWithConditions(organization).Select(item => LocationWithConditionGuiConverter.Convert(item, this.EventKinds)));
					// For templates using the Unite id, every existing condition has
					// IsEnabledLocationConditions set to false.
					if (this.selectedIntegration.Template.UseUniteIdForLocationCondition)
					{
						this.locationsWithConditionCollection.Where(item => item.Condition != null).ForEach(x =>
						{
							x.Condition.IsEnabledLocationConditions = false;
						});
					}
				}
			}

			// Handlers are attached only after the collection is fully rebuilt, so populating it
			// raises no change tracking.
			this.SetIsEnabledPropertyChangedEventHandlers();
			this.SetNbrOfLocationsWithoutCondition();
			this.SetEventKindsState();
			// Lets the save command re-check whether it can run against the new list.
			this.SaveLocationConditionsCommand.RaiseCanExecuteChanged();
		}

		private void ChangeLevelForOrphanedLocations(List<LocationWithConditionModel> list)
		{
			// Min throws on an empty sequence, so an empty organization list returns here.
			if (!list.Any()) return;

			// The smallest level in the list is the offset subtracted from the entries below.
			int level = list.Min(l => l.Level);
			for (var i = 0; i < list.Count; i++)
			{
				list.IndexOf(i).Level -= level;

				// An entry whose parent is not in this list and whose level is still above zero is
				// moved to level zero.
				if (list.All(l => l.Id != list.IndexOf(i).ParentId) && list.IndexOf(i).Level > 0)
				{
					list.IndexOf(i).Level = 0;
				}
			}
		}

		private void SetIsEnabledPropertyChangedEventHandlers()
		{
			foreach (var enableEventKind in this.locationsWithConditionCollection.Where(item => item.Condition != null).SelectMany(item => item.Condition.EventKinds))
			{
				enableEventKind.PropertyChanged += this.OnEnabledEventKindIsEnabledPropertyChanged;
			}

			foreach (var condition in this.locationsWithConditionCollection.Where(item => item.Condition != null).Select(item => item.Condition))
			{
				condition.PropertyChanged += this.OnLocationConditionIsEnabledChanged;
			}
		}

		private void ResetIsEnabledPropertyChangedEventHandlers()
		{
			foreach (var enableEventKind in this.locationsWithConditionCollection.Where(item => item.Condition != null).SelectMany(item => item.Condition.EventKinds))
			{
				enableEventKind.PropertyChanged -= this.OnEnabledEventKindIsEnabledPropertyChanged;
			}

			foreach (var condition in this.locationsWithConditionCollection.Where(item => item.Condition != null).Select(item => item.Condition))
			{
				condition.PropertyChanged -= this.OnLocationConditionIsEnabledChanged;
			}
		}

		private void DeleteIntegration(IntegrationUiModel model)
		{
			this.IsBusy = true;

			// The callback returns true after showing the badge dialog for a badges-assigned
			// fault, and false for any other exception.
			AlarmManagementFacade.Instance.DeleteIntegration(model.Id,
				exception =>
				{
					if (exception is FaultException<BadgesAssignedToIntegrationServiceFault>)
					{
						Ascom.Unite.Presentation.CommonDialogHelpers.ShowInformationDialog(this.resourceManager,
						   "Badges.Assigned.To.Integration.Error.Title",
						   "Badges.Assigned.To.Integration.Error.Statement",
						   ModalDialogIconType.Warning);
						return true;
					}
					return false;
				})
				.ContinueWith(task =>
				{
					// Both continuations run on the captured UI context. This one acts only when
					// the delete succeeded.
					if (task.Status != TaskStatus.RanToCompletion) { return; }

					// The selected integration's template decides which detail view model is
					// dropped: mapping for EHR, rules for event-manager integrations.
					if (this.SelectedIntegration.Template.IntegrationKind == IntegrationKindModel.EHR)
					{
						this.MappingViewModel = null;
					}
					else if (this.SelectedIntegration.Template.UsesEventManager)
					{
						this.RulesViewModel = null;
					}

					this.SelectedIntegrationAssignmentArea = null;

					integrationCollection.Remove(model);

					this.LoadListOfModules();
				}, TaskScheduler.FromCurrentSynchronizationContext())
				.ContinueWith(completed =>
				{
					// Runs even after a failed delete, so the busy indicator never stays on.
					this.IsBusy = false;
					integrationKinds.View.MoveCurrentToFirst();
				}, TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void OnEnabledEventKindIsEnabledPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (args.PropertyName != nameof(EnabledEventKindGuiModel.IsEnabled))
			{
				return;
			}

			if (sender is not EnabledEventKindGuiModel enabledEventKind)
			{
				return;
			}

			// Recomputes the tri-state checkbox of the event kind this entry belongs to.
			var parentEventKind = this.eventKinds.FirstOrDefault(item => item.Id == enabledEventKind.EventKind.Id);

			this.SetEventKindState(parentEventKind);

			// The licence count moves only when the allocation count differs from the last
			// recorded one. For example, with LicensesLeft at 1, enabling a kind that changes the
			// count gives 0 left.
			if (enabledEventKind.IsEnabled && currentLocationAllocationCount != GetCurrentLicenseAllocationCount())
			{
				CurrentLicense.CurrentIntegrationAllocatedLocations++;
				LicensesLeft--;
			}
			else if (!enabledEventKind.IsEnabled && currentLocationAllocationCount != GetCurrentLicenseAllocationCount())
			{
				CurrentLicense.CurrentIntegrationAllocatedLocations--;
				LicensesLeft++;
			}

			currentLocationAllocationCount = GetCurrentLicenseAllocationCount();

			// Zero left is still valid; EnableLocations(false) then disables rows that have no
			// enabled event kind, so no new location can be taken.
			ValidLocationLicense = LicensesLeft >= 0;

			this.EnableLocations(LicensesLeft > 0);

			LocationConditionListChanged = true;
		}

		private void OnLocationConditionIsEnabledChanged(object sender, PropertyChangedEventArgs args)
		{
			// Any property change marks the list as dirty, but only IsEnabled changes alter the
			// event-kind states.
			if (args.PropertyName == nameof(LocationConditionGuiModel.IsEnabled))
			{
				SetEventKindsState();
			}

			LocationConditionListChanged = true;
			SaveLocationConditionsCommand.RaiseCanExecuteChanged();
		}

		private void SetEventKindsState()
		{
			foreach (var eventKind in this.eventKinds)
			{
				SetEventKindState(eventKind);
			}
		}

		private void SetEventKindState(EventKindGuiModel eventKind)
		{
			if (eventKind == null) return;

			// Collects, from each enabled condition, its entry for this event kind; conditions
			// that are disabled or lack the kind are ignored.
			var enabledEventKinds = this.locationsWithConditionCollection.Where(item => item.Condition != null)
				.Where(item => item.Condition.IsEnabled)
				.Select(item => item.Condition.EventKinds.FirstOrDefault(enabledModel => enabledModel.EventKind.Id == eventKind.Id))
				.Where(item => item != null).ToList();

			// All entries enabled gives a checked box. A mix such as true, false, true gives
			// indeterminate. No matching entries, or none enabled, gives unchecked.
			if (enabledEventKinds.Any())
			{
				if (enabledEventKinds.All(item => item.IsEnabled))
				{
					eventKind.IsSelected = true;
					eventKind.IsIndeterminate = false;
					return;
				}

				if (enabledEventKinds.Any(item => item.IsEnabled))
				{
					if (enabledEventKinds.Any(item => !item.IsEnabled))
					{
						eventKind.IsSelected = false;
						eventKind.IsIndeterminate = true;
						return;
					}
				}
			}

			eventKind.IsSelected = false;
			eventKind.IsIndeterminate = false;
		}

		private void EnableLocations(bool enable)
		{
			// Only rows with a condition but no enabled event kind are toggled, so rows already
			// using a licence stay editable.
			this.locationsWithConditionCollection.Where(item => item.Condition != null)
				.Where(item => !item.Condition.EventKinds.Any(e => e.IsEnabled)).ForEach(item => { item.IsEnabled = enable; });
		}

		#endregion
	}
}
