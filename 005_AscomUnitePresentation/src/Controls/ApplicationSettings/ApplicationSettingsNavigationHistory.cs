/*
 * Keeps a back and forward history of the application-settings view as a linked list of snapshots,
 * with currentPosition marking the entry on screen. Add records a new snapshot after dropping any
 * forward entries. NavigateBackward and NavigateForward move the position and write the snapshot
 * back onto the view model. Add and Dispose dispose the categories of the entries they remove. The
 * category lookups match on application identifier plus a case-insensitively compared key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Ink;
using Ascom.Unite.Presentation.Facades.WPF.Abstractions;
using Prism.Commands;
using Prism.Events;
using Ascom.Unite.Presentation.Models;
using Ascom.Unite.Presentation.Facades.WPF.Interaction;
using Ascom.Unite.Presentation.Interaction;
using Ascom.Unite.Presentation.Resources;
using Microsoft.Practices.ServiceLocation;
using Ascom.Unite.Presentation.Facades.WPF.Common;
using Ascom.Unite.Services.DataContracts.Payloads.Responses;
using Ascom.Unite.Services.Commands.Common;
using Ascom.Unite.Services.Commands.Responses;
using Ascom.Unite.Services.DataContracts.Entities;
using Ascom.Unite.UtilityLibrary;

namespace Ascom.Unite.Presentation.Controls.ApplicationSettings
{
	#region NavigationHistory
	public class ApplicationSettingsNavigationHistory : IDisposable
	{
		#region NavigationHistoryObject
		/// <summary>
		/// Snapshot of one visited view; Category stays settable so UpdateCategory can swap in a
		/// refreshed model without moving the entry.
		/// </summary>
		public class NavigationHistoryObject
		{
			public NavigationHistoryObject(ApplicationSettingsViewModel viewModel, string visibility)
			{
				Category = viewModel.Category;
				Visibility = visibility;
				ViewHeader = viewModel.ViewHeader;
			}

			public ApplicationSettingCategoryModel Category { get; set; }
			public string Visibility { get; private set; }
			public string ViewHeader { get; private set; }
		}
		#endregion

		private readonly LinkedList<NavigationHistoryObject> navigationHistory = new LinkedList<NavigationHistoryObject>();
		/// <summary>
		/// Null until the first Add and again after Dispose, so both CanNavigate properties then
		/// report false.
		/// </summary>
		private LinkedListNode<NavigationHistoryObject> currentPosition = null;

		public void Add(ApplicationSettingsViewModel viewModel, string visibility, ApplicationSettingModel objectArraySetting = null, System.Dynamic.ExpandoObject @object = null)
		{
			// Entries after the current one are forward history that a new visit cuts off, so they
			// are popped from the tail and their categories disposed. Example: with history A,B,C
			// positioned at A, adding D leaves A,D.
			while (currentPosition?.Next != null)
			{
				var item = navigationHistory.Last.Value;
				navigationHistory.RemoveLast();
				item.Category?.Dispose();
			}
			currentPosition = new LinkedListNode<NavigationHistoryObject>(new NavigationHistoryObject(viewModel, visibility));
			navigationHistory.AddLast(currentPosition);
			// The position has changed, so the view model's navigation commands are told to
			// re-evaluate whether they can run.
			viewModel.BackwardNavigateCommand.RaiseCanExecuteChanged();
			viewModel.ForwardNavigateCommand.RaiseCanExecuteChanged();
		}

		public void Dispose()
		{
			currentPosition = null;
			while (navigationHistory.Count > 0)
			{
				var category = navigationHistory.Last.Value.Category;
				navigationHistory.RemoveLast();
				category?.Dispose();
			}
		}

		/// <summary>
		/// With nothing earlier the position stays put, but the current entry is still reapplied;
		/// an earlier Add must have set a current entry.
		/// </summary>
		public void NavigateBackward(ApplicationSettingsViewModel viewModel, out string visibility)
		{
			if (currentPosition?.Previous != null)
			{
				currentPosition = currentPosition.Previous;
			}
			GetVisibilityAndFixViewModel(viewModel, out visibility);
		}

		/// <summary>
		/// Writes the current snapshot's category and header onto the view model, hands back its
		/// visibility, refilters and, if there is a category, selects its menu item.
		/// </summary>
		private void GetVisibilityAndFixViewModel(ApplicationSettingsViewModel viewModel, out string visibility)
		{
			viewModel.Category = currentPosition.Value.Category;
			viewModel.ViewHeader = currentPosition.Value.ViewHeader;
			visibility = currentPosition.Value.Visibility;
			viewModel.FilterSettings();
			viewModel.BackwardNavigateCommand.RaiseCanExecuteChanged();
			viewModel.ForwardNavigateCommand.RaiseCanExecuteChanged();
			if (currentPosition.Value.Category != null)
			{
				viewModel.TryToSelectMenuItem(currentPosition.Value.Category.ApplicationIdentifier, currentPosition.Value.Category.CategoryKey);
			}
		}

		public void NavigateForward(ApplicationSettingsViewModel viewModel, out string visibility)
		{
			if (currentPosition?.Next != null)
			{
				currentPosition = currentPosition.Next;
			}
			GetVisibilityAndFixViewModel(viewModel, out visibility);
		}

		public bool CanNavigateBackward
		{
			get { return currentPosition?.Previous != null; }
		}

		public bool CanNavigateForward
		{
			get { return currentPosition?.Next != null; }
		}
		
		/// <summary>
		/// Entries without a category never match.
		/// </summary>
		public bool HasCategory(Guid applicationIdentifier, string categoryKey)
		{
			return navigationHistory.Any(item =>
			{
				if (item.Category != null)
				{
					if (item.Category.ApplicationIdentifier.Equals(applicationIdentifier))
					{
						return item.Category.CategoryKey.Equals(categoryKey, StringComparison.InvariantCultureIgnoreCase);
					}
				}
				return false;
			});
		}

		/// <summary>
		/// Every matching entry gets the new reference, so later navigation restores the updated
		/// model. An entry without a category yields a null identifier, which never equals the
		/// Guid.
		/// </summary>
		public void UpdateCategory(ApplicationSettingCategoryModel updatedCategory)
		{
			var guid = updatedCategory.ApplicationIdentifier;
			for (var node = navigationHistory.First; node != null; node = node.Next)
			{
				if (guid.Equals(node.Value.Category?.ApplicationIdentifier))
				{
					if (updatedCategory.CategoryKey.Equals(node.Value.Category?.CategoryKey, StringComparison.InvariantCultureIgnoreCase))
					{
						node.Value.Category = updatedCategory;
					}
				}
			}
		}

		public void DeleteCategory(ApplicationSettingsViewModel viewModel, Guid applicationIdentifier, string categoryKey)
		{
			for (var node = navigationHistory.First; node != null;)
			{
				// Read before Remove, because a removed node is detached and its Next no longer
				// leads through the list.
				var next = node.Next;
				if (applicationIdentifier.Equals(node.Value.Category?.ApplicationIdentifier))
				{
					if (categoryKey.Equals(node.Value.Category?.CategoryKey, StringComparison.InvariantCultureIgnoreCase))
					{
						navigationHistory.Remove(node);
					}
				}
				node = next;
			}
			viewModel.BackwardNavigateCommand.RaiseCanExecuteChanged();
			viewModel.ForwardNavigateCommand.RaiseCanExecuteChanged();
		}
	}
	#endregion
}
