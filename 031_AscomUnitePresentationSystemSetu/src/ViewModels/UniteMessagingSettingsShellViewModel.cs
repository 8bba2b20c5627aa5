using Ascom.Unite.Presentation.DataCache;
using Ascom.Unite.Presentation.DataCache.Caches;
using Ascom.Unite.Presentation.Events;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.SystemSetup.Converters;
using Ascom.Unite.Presentation.SystemSetup.Models;
using Ascom.Unite.Presentation.SystemSetup.Models.ViewPointActionCollection;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.Services.DataContracts.Notification;
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using AutoMapper;
using Prism.Commands;
using Prism.Events;
using Prism.Interactivity;
using Prism.Regions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Ascom.Unite.Presentation.SystemSetup.Models.Control;
using System.Windows;
using Ascom.Unite.Services.Commands.DataContracts;
using System.Reflection;
using CommonDialogHelpers = Ascom.Unite.Presentation.CommonDialogHelpers;
using Dispatcher = Ascom.Unite.Presentation.Facades.Dispatcher;
using System.Resources;
using ValidationObject = Ascom.Unite.Presentation.SystemSetup.Models.ValidationObject;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
	[Export]
	public class UniteMessagingSettingsShellViewModel : ValidationObject
	{
		#region Delegates
		public delegate void NewMessageDelegate();
		public delegate void EditMessageDelegate(UniteMessagePredefinedNewModel message);
		public delegate void EditDoneMessageDelegate();
		#endregion

		#region Events
		public event NewMessageDelegate NewMessage;
		public event EditMessageDelegate EditMessage;
		public event EditDoneMessageDelegate EditDoneMessage;
		#endregion

		#region Commands
		public DelegateCommand<UniteMessagePredefinedNewModel> AddCommand { get; private set; }
		public DelegateCommand<UniteMessagePredefinedNewModel> EditCommand { get; private set; }
		public DelegateCommand<UniteMessagePredefinedNewModel> SaveCommand { get; private set; }
		public DelegateCommand<UniteMessagePredefinedNewModel> CancelEditCommand { get; private set; }
		public DelegateCommand<UniteMessagePredefinedNewModel> DeleteCommand { get; private set; }
		public DelegateCommand EditFromGridCommand { get; private set; }
		#endregion

		#region Private members
		private readonly ObservableCollection<OrganizationUiModel> organizations = new ObservableCollection<OrganizationUiModel>();
		private readonly ResourceManager resourceManager = new ResourceManager(@"Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());
		private bool isBusy;
		private SiteModel site;
		private ObservableCollection<UniteMessagePredefinedNewModel> messages;
		private List<int> selectedOrganizationsBackup;
		#endregion

		[ImportingConstructor]
		public UniteMessagingSettingsShellViewModel(IEventAggregator eventAggregator, IRegionManager regionManager, LastSiteSelectedEvent lastSiteSelectedEvent )
		{
			#region Initialization

			site = lastSiteSelectedEvent.Payload;

			Messages = new ObservableCollection<UniteMessagePredefinedNewModel>();

			#endregion

			#region Delegate command initialization

			// Adding is disabled while any message is in edit mode, keeping at most one editing
			// row.
			AddCommand = new DelegateCommand<UniteMessagePredefinedNewModel>(Add, (model) => Messages != null && !Messages.Any(m => m.IsEditing));
			SaveCommand = new DelegateCommand<UniteMessagePredefinedNewModel>(Save);
			// Editing is blocked while another message is being edited. A null argument is allowed
			// so the check can run before a row is bound.
			EditCommand = new DelegateCommand<UniteMessagePredefinedNewModel>(Edit, (model) => model == null || (Messages != null && !Messages.Any(m => m.IsEditing && m.Id != model.Id)));
			CancelEditCommand = new DelegateCommand<UniteMessagePredefinedNewModel>(CancelEdit);
			DeleteCommand = new DelegateCommand<UniteMessagePredefinedNewModel>(Delete, (model) => model == null || !Messages.Any(m => m.IsEditing && m.Id != model.Id));

			EditFromGridCommand = new DelegateCommand(() => {
				Edit(this.SelectedItem);
			});

			#endregion

			#region Topic Subscription(s)

			// Predefined message added/edited/deleted notifications
			PublishSubscribeFacade.Instance.Subscribe("PredefinedMessageAddedTopic B928ECE4-9A64-452B-A4F6-99663691FFA1", (NotificationData data) => { Dispatcher.BeginInvoke(RunQueryCommand); }, false);
			PublishSubscribeFacade.Instance.Subscribe("PredefinedMessageDeleteTopic 45A55F4C-86D0-4092-B62B-D7CE8D850C3E", (NotificationData data) => { Dispatcher.BeginInvoke(RunQueryCommand); }, false);
			PublishSubscribeFacade.Instance.Subscribe("PredefinedMessageUpdateTopic 3A288A7A-DB28-4AE4-A9D0-BA5BBE5209E0", (NotificationData data) => { Dispatcher.BeginInvoke(RunQueryCommand); }, false);

			#endregion

			// Get organizations and query site messages
			GetOrganizations(true);
		}

		public bool IsBusy
		{
			get { return isBusy; }
			private set { isBusy = value; OnPropertyChanged(() => IsBusy); }
		}

		public UniteMessagePredefinedNewModel SelectedItem { get; set; }

		public UniteMessagePredefinedNewModel CurrentEditMessage
		{
			get { return messages?.FirstOrDefault(m => m.IsEditing); }
		}

		public ObservableCollection<UniteMessagePredefinedNewModel> Messages
		{
			get { return messages; }
			set
			{
				if (Equals(value, messages)) return;
				messages = value;
				OnPropertyChanged(() => Messages);
			}
		}

		private void GetOrganizations(bool fetchMessages = false)
        {
			// Detach first so repeated calls never attach the handler twice. It is re-attached
			// only after the root nodes arrive, so a refresh cannot fire against a half-rebuilt
			// list.
			CacheFacade.Instance.Organizations.Refreshed -= OrganizationsRefreshed;
			// We are fetching the root nodes through the cache so we can keep up with changes
			CacheFacade.Instance.Organizations.GetRootNodes().ContinueWith((task) => {
				Dispatcher.BeginInvoke(() => {
					CacheFacade.Instance.Organizations.Refreshed += OrganizationsRefreshed;
					// Roots and each level of children are sorted by name with natural ordering,
					// so "Ward 2" comes before "Ward 10", and then flattened into one list in
					// display order.
					var list = task.Result.ToList().OrderBy(item => item.Name, new NaturalSortComparer())
					.SelectMany(item => item.FlattenHierarchy(model => model.Organizations.OrderBy(org => org.Name, new NaturalSortComparer())))
					.ToList();

					this.organizations.Clear();
					foreach (var org in list)
						this.organizations.Add(OrganizationExConverter.Convert(org));

					// On first load the messages are queried only after organizations exist,
					// because the query maps each message's selection against this list.
					if (fetchMessages)
						RunQueryCommand();
					else
					{
						// Each message gets its own cloned organization list, so checking a box in
						// one message does not change another. Selection is rebuilt from the
						// stored OrganizationIds.
						foreach (var message in this.messages)
						{
							message.Organizations.Clear();
							message.Organizations.AddRange(this.organizations.Select(o => o.Clone()));
							message.Organizations.ForEach(o => o.IsSelected = message.OrganizationIds.Contains(o.Id));
						}
					}
				});
			}, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
		}

		private void OrganizationsRefreshed(object sender, CacheRefreshEventArgs<OrganizationExModel> e)
		{
			// Refreshes are ignored when no site was selected at construction.
			if (site == null)
			{
				return;
			}
			GetOrganizations();
		}

		private void Add(UniteMessagePredefinedNewModel message)
		{
			var m = new UniteMessagePredefinedNewModel() { IsEditing = true };
			// A new message gets its own cloned organization list, so selections made on it do
			// not write into the view model's list.
			m.Organizations = new ObservableCollection<OrganizationUiModel>(this.organizations.Select(o => o.Clone()));
			Messages.Add(m);

			// Must be raised after every change to IsEditing so the buttons follow the one-edit
			// rule.
			AddCommand.RaiseCanExecuteChanged();
			EditCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();

			NewMessage?.Invoke();
		}

		private void Edit(UniteMessagePredefinedNewModel message)
		{
			// Cancel edit on any current edit message
			if (CurrentEditMessage != null)
				CancelEditCommand.Execute(CurrentEditMessage);

			// Must run before IsEditing is set, and it is read back by CancelEdit.
			selectedOrganizationsBackup = message.Organizations.Where(o => o.IsSelected).Select(o => o.Id).ToList();
			message.CreateBackup();
			message.IsEditing = true;
			message.RaiseCanSaveAndIsVirginChanged();

			AddCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();
			EditCommand.RaiseCanExecuteChanged();

			EditMessage?.Invoke(message);
		}

		private void CancelEdit(UniteMessagePredefinedNewModel message)
		{
			// Restore the backed up copy then flip IsEditing off
			if (message.Backup != null)
			{
				message.RestoreBackup();
				message.IsEditing = false;
				// Restores the organization checks that Edit captured, because the model's own
				// backup does not cover the selection flags. Nothing is restored when Backup is
				// null, which is the case for a message added with Add.
				message.Organizations.ForEach(o => o.IsSelected = selectedOrganizationsBackup.Contains(o.Id));
			}

			// Remove anything that's new
			if (message.Id == 0)
				Messages.Remove(message);

			EditDoneMessage?.Invoke();

			EditCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();
			AddCommand.RaiseCanExecuteChanged();
		}

		private void Save(UniteMessagePredefinedNewModel message)
		{
			var errorCount = message.Validate();
			// Despite its name, the value from Validate is a boolean that is true when errors
			// exist.
			if (errorCount)
			{
				MessageBox.Show("Cannot save. Errors exist.");
				return;
			}

			// A message that passes validation is still only sent when CanSave is true.
			if (message.CanSave)
			{
				RunSaveCommand(new List<UniteMessagePredefinedNewModel>() { message });
			}
		}

		private void Delete(UniteMessagePredefinedNewModel message)
		{
			var confirmationStatement = string.Format(resourceManager.GetStringSafe("UniteMessagePredefined.Confirmation.Delete.StatementTemplate"), message.Label);
			CommonDialogHelpers.ShowConfirmationDialog(resourceManager, "UniteMessagePredefined.Confirmation.Delete.Title", () => confirmationStatement.ToString(), () => resourceManager.GetStringSafe("Category.Confirmation.Delete.Question").ToString(),
				result => {
					if (result.HasValue && result.Value)
						RunDeleteCommand(message);
				}
			);
		}

        #region Service interactivity

        private void RunQueryCommand()
		{
			IsBusy = true;
			CommandFacade.SendQuery<UniteMessagePredefinedQueryResult>(new UniteMessagePredefinedQuery(), null, null)
			.ContinueWith(task =>
			{
				// Captured before Messages is cleared, because the editing state would be lost
				// afterwards. This continuation runs on the UI context, so touching the bound
				// collection here is allowed.
				var newMessages = Messages.Where(x => x.IsEditing).ToList();

				if (!task.IsFaulted)
				{
					// I'm not super-happy about how often collections are cleared and recreated but it's difficult to replace
					// them as a whole due to the fact that the object is a property of another object, and when XAML bindings
					// go into play writing to the collection property causes RaisePropertyChanged being invoked on every bound
					// property in the XAML.  Since these classes are wrappers over DataContract classes and I decided that using them
					// for binding was the easiest way to avoid starting from scratch with the Service.Commands project, this is
					// how I've chosen to go about it.
					Messages.Clear();

					foreach (var item in task.Result.PredefinedMesssages)
					{
						var mappedItem = Mapper.Map<UniteMessagePredefinedNewModel>(item);
						mappedItem.Organizations.Clear();
						mappedItem.Organizations.AddRange(this.organizations.Select(o => o.Clone()));
						mappedItem.Organizations.ForEach(o => o.IsSelected = item.OrganizationIds.Contains(o.Id));
						// A message still being edited keeps its in-memory instance instead of the
						// server copy, so a refresh triggered by another client does not discard
						// unsaved edits. New messages have Id 0 and never match a server item, so
						// they are added back after the loop.
						if (newMessages.Any(x => x.Id == mappedItem.Id))
						{
							Messages.Add(newMessages.First(x => x.Id == mappedItem.Id));
						}
						else
						{
							Messages.Add(mappedItem);
						}
					}

					foreach (var unsaved in newMessages.Where(x => x.Id == 0))
						Messages.Add(unsaved);
				}

				AddCommand.RaiseCanExecuteChanged();
				EditCommand.RaiseCanExecuteChanged();
				DeleteCommand.RaiseCanExecuteChanged();

				IsBusy = false;
			}, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
		}

		/// <summary>
		/// Executes the save command on the given messages.
		/// </summary>
		/// <param name="toBeSaved"></param>
		private void RunSaveCommand(List<UniteMessagePredefinedNewModel> toBeSaved)
		{
			List<Command> commands = new List<Command>();

			// Existing messages (Id above 0) become update commands and the rest become add
			// commands. The order of this list is what the results loop indexes against.
			commands.AddRange(Mapper.Map<IEnumerable<UpdateUniteMessagePredefinedCommand>>(toBeSaved.Where(category => category.Id > 0)).ToList());
			foreach (var item in toBeSaved.Where(item => item.Id <= 0))
			{
				commands.Add(Mapper.Map<AddUniteMessagePredefinedCommand>(item));
			}

			IsBusy = true;
			CommandFacade.Instance.SendCommands(commands, true, null, "SaveUpdatePredfinedMessages")
			.ContinueWith(task =>
			{
				Dispatcher.BeginInvoke(() =>
				{
					if (!task.IsFaulted)
					{

						var results = task.Result.ToList();
						// Results are matched to toBeSaved by position, which relies on commands
						// being built in the same order as toBeSaved. Updates are queued before
						// adds, so this holds for the single-message list Save passes in, but a
						// mixed list of updates and adds would be matched to the wrong models.
						for (var i = 0; i < results.Count(); i++)
						{
							if (!results[i].IsFaulted)
							{
								// Update the ID of the message with the one returned from the service so the next save
								// updates rather than inserts
								toBeSaved[i].Id = results[i].Id;
								// Update the timestamp with the new value returned from the save operation (so the next save will succeed)
								toBeSaved[i].Timestamp = results[i].TimeStamp;
								// Mark the item as no longer in edit mode so the save and cancel buttons go away
								toBeSaved[i].IsEditing = false;
								toBeSaved[i].SaveErrorMessage = null;
							}
							else
							{
								// If there was a service fault, assign service fault message to the SaveErrorMessage property of the model object
								toBeSaved[i].SaveErrorMessage = GetSaveErrorMessage(results[i].ServiceFault);
							}
						}

						AddCommand.RaiseCanExecuteChanged();
						EditCommand.RaiseCanExecuteChanged();
						DeleteCommand.RaiseCanExecuteChanged();
						EditDoneMessage?.Invoke();
					}

					IsBusy = false;
				});
				
			});
		}

		/// <summary>
		/// Deletes the message
		/// </summary>
		/// <param name="message"></param>
		private void RunDeleteCommand(UniteMessagePredefinedNewModel message)
		{
			// Do nothing special if the message is new
			if (message.IsVirgin)
				Messages.Remove(message);
			else
			{
				IsBusy = true;
				CommandFacade.Instance.SendCommand(Mapper.Map<DeleteUniteMessagePredefinedCommand>(message), null, "DeleteUniteMessagePredefinedCommand", default(TimeSpan?))
				.ContinueWith(task =>
				{
					Dispatcher.BeginInvoke(() =>
					{
						// A transport failure leaves the message in the list with no feedback,
						// while a service fault goes to the common fault handler.
						if (!task.IsFaulted)
						{
							if (!task.Result.IsFaulted)
							{
								Messages.Remove(message);
							}
							else
							{
								// Take care of any known and unknown service faults that might have been thrown
								CommandFacade.Instance.HandleKnownAndUnknownServiceFaults(task.Result.ServiceFault,
									"DeleteUniteMessagePredefinedCommand");
							}

						}
						
						IsBusy = false;
					});
				});
				
			}
		}

		#endregion

		#region Service error handling code

		private string GetSaveErrorMessage(Services.DataContracts.ServiceFaults.ServiceFault serviceFault)
		{
			var facadeExceptionInformation = CommandFacade.Instance.CheckForKnownServiceFaults(serviceFault);
			if (facadeExceptionInformation.IsKnown)
				return CommandFacade.Instance.GetFacadeExceptionStatement(facadeExceptionInformation);

			// Faults the facade does not recognise are shown to the user with a generic text.
			return "Unexpected error";
		}
		#endregion

		public void OrganizationSelected(OrganizationUiModel org)
        {
			var message = messages.FirstOrDefault(m => m.IsEditing);
			// Checking a parent applies its state to its direct children. Unchecking a child
			// clears its parent, so a parent is never shown as checked while one of its children
			// is not.
			if (org.HasChildren)
            {
				var ids = org.Organizations.Select(o => o.Id).ToList();
				// Update the organization, meaning the children *if* they exist in the message
				message?.Organizations.Where(o => ids.Contains(o.Id)).ForEach(o => o.IsSelected = org.IsSelected);
			}
            else
            {
				// Update the parent and the message to unselect them
				var parent = message?.Organizations.FirstOrDefault(o => o.Organizations.Any(c => c.Id == org.Id));
				if (!org.IsSelected && parent != null)
					parent.IsSelected = false;
            }
			message?.RaiseCheckedOrganizationsChanged();
		}
	}
}
