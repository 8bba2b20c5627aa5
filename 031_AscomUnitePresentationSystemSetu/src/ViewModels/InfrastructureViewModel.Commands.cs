/*
 * Holds the category commands of the infrastructure view model: loading the categories of the
 * selected module, editing them, adding them from a predefined list, saving them and cancelling
 * edits. Loads and saves run asynchronously through the command facade, and their continuations
 * come back to the UI thread to update the shared `categories` collection, the busy indicator and
 * the save-all command state. Edits work on models that stay in `categories`. A blank trailing row
 * (an `IsVirgin` or unsaved entry) is kept so the user always has a place to start a new category.
 * Cancelling restores a backup, resets an unsaved row, or reloads the category from the service.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AutoMapper;
using Prism.Mvvm;
using Prism.Regions;
using Ascom.Unite.Presentation.Extensions;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.ServiceFaults;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Presentation.SystemSetup.Resources;
using Ascom.Unite.Services.Commands;
using Ascom.Unite.Services.Commands.Commands;
using Ascom.Unite.Services.Commands.DataContracts;
using Ascom.Unite.Services.Commands.Queries;
using Ascom.Unite.Services.Commands.QueryResults;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public partial class InfrastructureViewModel : BindableBase, INotifyServiceFaultInfo, INavigationAware
    {
        private void CategoriesLoadPredefined()
        {
            // The first entry has no `Service`, so it acts only as the "add from list" prompt;
            // `CategoryPredefinedSelectedChanged` ignores it because its `Service` is null.
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Name = "-- " + LocalizationResource.Infrastructure_AddFromList + " --" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "S900", Name = "Paging" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "DECT", Name = "DECT" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "EventHandler", Name = "Alarm and Event Handling" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "OAJ", Name = "Java Server / GSM" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "OAP", Name = "OAP Interface" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "WLAN", Name = "WLAN Messaging Interface" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "TAP", Name = "TAP" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "ESPA", Name = "ESPA" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "TextSigns", Name = "Text Displays" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "mailgate", Name = "E-mail Interface" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "ECG", Name = "Cisco Interface" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "WS", Name = "Websocket Messaging Interface" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "WCTP", Name = "WCTP" });
            categoriesPredefined.Add(new CategoryWithInUseIndicationContract { Service = "Axess", Name = "Axess" });

            // Selecting the prompt entry leaves the list showing the prompt, and because `Service`
            // is null nothing is copied into a category.
            CategoryPredefinedSelected = categoriesPredefined[0];
        }

        private void CategoryPredefinedSelectedChanged()
        {
            if (CategoryPredefinedSelected is null || CategoryPredefinedSelected.Service is null)
            {
                return;
            }

            // Reuses the existing blank row if there is one, otherwise creates a new row, so
            // picking from the list fills the empty slot instead of adding extra rows.
            var categoryEdited = categories.FirstOrDefault(item => item.IsVirgin) ?? CategoryAddNew();
            var id = categoryEdited.Id;

            // The module kind is stamped onto the predefined entry so the mapping below carries it
            // into the edited category; it is 0 when no module is selected.
            CategoryPredefinedSelected.ModuleKind = SelectedModule is not null ? (int)SelectedModule.Kind : 0;
            Mapper.Map(CategoryPredefinedSelected, categoryEdited);
            // `Mapper.Map` overwrites every mapped property, including `Id`, so the row's own id
            // is put back; otherwise the row would take the predefined entry's id.
            categoryEdited.Id = id;
            categoryEdited.ValidateIsUnique(categories);
            // Setting false and then true makes the setter see a real change even when the row was
            // already in edit mode.
            categoryEdited.IsEditing = false;
            categoryEdited.IsEditing = true;
            CategorySaveAllEditingCommand.RaiseCanExecuteChanged();
        }

        private void CategoriesGet()
        {
            if (SelectedModule is null)
            {
                return;
            }

            // The busy state is keyed by method name, so the same key must be cleared on every
            // path of the continuation.
            BusyWaiter.SetBusyState(nameof(CategoriesGet), true);
            // The module id is captured now so the continuation can tell if the user switched
            // modules while the query was running.
            var id = SelectedModule.Id;
            var query = new CategoryWithInUseIndicationQuery(moduleId: SelectedModule.Id);

            CommandFacade
                .SendQuery<CategoryWithInUseIndicationQueryResult>(query)
                .ContinueWith(task =>
                {
                    if (!task.IsFaulted)
                    {
                        // A result for a module that is no longer selected is discarded so it
                        // cannot overwrite the newer module's list.
                        if (SelectedModule is null || SelectedModule.Id != id)
                        {
                            BusyWaiter.SetBusyState(nameof(CategoriesGet), false);
                            return;
                        }

                        categories.Clear();
                        categories.AddRange(Mapper.Map<IEnumerable<CategoryWithInUseIndicationNewModel>>(task.Result.CategoriesWithInUseIndication));
                        // Rows that fail validation after loading are opened in edit mode so their
                        // errors are visible and can be corrected.
                        if (CategoriesCanBeEdited)
                        {
                            foreach (var category in categories)
                            {
                                category.Validate(categories);
                                if (category.HasErrors)
                                {
                                    category.IsEditing = true;
                                }
                            }

                            // Appends the blank row used for entering a new category.
                            _ = CategoryAddNew();
                        }
                    }

                    // These run even when the query faulted, so the busy indicator is cleared and
                    // bindings refresh with the unchanged list.
                    CategorySaveAllEditingCommand.RaiseCanExecuteChanged();
                    OnPropertyChanged(() => CategoriesShowReadOnly);
                    OnPropertyChanged(() => CategoriesCanBeEdited);
                    BusyWaiter.SetBusyState(nameof(CategoriesGet), false);
                },
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void CategoryDeleteCompositePart(CategoryCompositePartNewModel compositePart)
        {
            // Acts only on the last selected category; with none selected the call does nothing.
            if (CategoryLastSelected is not null)
            {
                _ = CategoryLastSelected.CompositeParts.Remove(compositePart);
                // Revalidates, so errors that the deleted part caused are cleared.
                CategoryLastSelected.Validate(categories);

                // After the removal, the part list may need its blank trailing entry re-added or
                // an extra one removed.
                CategoryLastSelected.AddOrDeleteBlankCompositePartIfNecessary();
                CategoryLastSelected.RaiseCanSaveAndIsVirginChanged();
            }
        }

        private void CategoryEdit(CategoryWithInUseIndicationNewModel category)
        {
            // The backup lets `CategoryCancelEdit` restore the values without a round trip to the
            // service.
            category.CreateBackup();
            category.IsEditing = true;
            CategoryAddOrDeleteBlankCompositePartIfNecessary(category);
            category.RaiseCanSaveAndIsVirginChanged();
            CategorySaveAllEditingCommand.RaiseCanExecuteChanged();
        }

        private void CategorySave(CategoryWithInUseIndicationNewModel selectedCategory)
        {
            if (selectedCategory is not null && selectedCategory.CanSave)
            {
                CategorySaveCommon(new List<CategoryWithInUseIndicationNewModel> { selectedCategory });
            }
        }

        private void CategoryAddComposite()
        {
            // A trailing blank row is dropped first so that adding a composite category replaces
            // it rather than leaving two empty rows.
            if (categories.Any() && categories.Last().IsVirgin)
            {
                categories.RemoveAt(categories.Count - 1);
            }

            _ = CategoryAddNew(true);
        }

        private void CategorySaveAllEditing()
        {
            if (!CategoriesCanSave())
            {
                return;
            }

            // Blank rows are excluded. Sorting by descending `Id` puts saved categories (Id > 0)
            // before unsaved ones (Id <= 0). This matches the order of `CategorySaveCommon`, which
            // builds update commands first and add commands after. For example, Ids 7, 3 and 0
            // produce update 7, update 3, add, so the results pair up by index.
            var toBeSaved = categories.Where(category => category.IsEditing && !category.IsVirgin).OrderByDescending(category => category.Id).ToList();
            CategorySaveCommon(toBeSaved);
        }

        private void CategorySaveCommon(List<CategoryWithInUseIndicationNewModel> toBeSaved)
        {
            // The non-short-circuit `|` validates every category, so each one shows its own
            // errors. `Validate` returning true means errors were found.
            if (toBeSaved.Aggregate(false, (current, category) => current | category.Validate(categories)))
            {
                _ = MessageBox.Show("Cannot save. Errors exist.");
                return;
            }

            // Blank composite parts are removed so they are not mapped into the commands.
            foreach (var category in toBeSaved.Where(category => category.IsComposite && category.CompositeParts is not null))
            {
                category.CompositeParts.RemoveWhere(cp => cp.IsVirgin);
            }

            var commands = new List<Command>();
            // Rows with a positive `Id` already exist and are sent as updates. The rest become add
            // commands, after taking the selected module's id and name.
            commands.AddRange(Mapper.Map<IEnumerable<UpdateCategoryCommand>>(toBeSaved.Where(category => category.Id > 0)).ToList());
            foreach (var item in toBeSaved.Where(item => item.Id <= 0))
            {
                item.ModuleId = selectedModule.Id;
                item.ModuleName = selectedModule.Name;
                commands.Add(Mapper.Map<AddCategoryCommand>(item));
            }

            BusyWaiter.SetBusyState(nameof(CategorySaveCommon), true);

            // The continuation does not get a scheduler, so its body is marshalled to the UI
            // thread through the dispatcher.
            _ = CommandFacade
                .Instance
                .SendCommands(commands, false, default, nameof(CategorySave))
                .ContinueWith(task => Dispatcher.BeginInvoke(() =>
                {
                    if (!task.IsFaulted)
                    {
                        var results = task.Result.ToList();
                        // Each result is matched with the category at the same index in
                        // `toBeSaved`.
                        for (var i = 0; i < results.Count(); i++)
                        {
                            if (!results[i].IsFaulted)
                            {
                                // A successful result supplies the stored id and timestamp, which
                                // turns an unsaved row into a saved one for later updates.
                                toBeSaved[i].Id = results[i].Id;
                                toBeSaved[i].Timestamp = results[i].TimeStamp;
                                toBeSaved[i].IsEditing = false;
                                toBeSaved[i].SaveErrorMessage = null;
                                if (toBeSaved[i].IsComposite && toBeSaved[i].CompositeParts is not null)
                                {
                                    toBeSaved[i].CompositeParts.RemoveWhere(cp => cp.IsVirgin);
                                }
                            }
                            else
                            {
                                // A failed row stays in edit mode and shows the fault text. A
                                // composite row gets its blank part back so editing can continue.
                                toBeSaved[i].SaveErrorMessage = GetSaveErrorMessage(results[i].ServiceFault);
                                if (toBeSaved[i].IsComposite)
                                {
                                    toBeSaved[i].AddOrDeleteBlankCompositePartIfNecessary();
                                }
                            }
                        }

                        // If every row is now saved, a fresh blank row is added for the next new
                        // category.
                        if (!categories.Any(category => category.Id <= 0))
                        {
                            categories.Add(new CategoryWithInUseIndicationNewModel { IsEditing = true });
                        }
                    }

                    CategorySaveAllEditingCommand.RaiseCanExecuteChanged();
                    BusyWaiter.SetBusyState(nameof(CategorySaveCommon), false);
                }));
        }

        private string GetSaveErrorMessage(Ascom.Unite.Services.DataContracts.ServiceFaults.ServiceFault serviceFault)
        {
            // Known service faults get their specific statement; anything else gets a generic
            // message.
            var facadeExceptionInformation = CommandFacade.Instance.CheckForKnownServiceFaults(serviceFault);
            if (facadeExceptionInformation.IsKnown)
            {
                return CommandFacade.Instance.GetFacadeExceptionStatement(facadeExceptionInformation);
            }
            else
            {
                return "Unexpected error";
            }
        }

        private void CategoryCancelEdit(CategoryWithInUseIndicationNewModel category)
        {
            // Category has not been saved to database. Just get rid of it without confirmation.
            if (category.Id <= 0)
            {
                // The handler is detached first so that `Reset` below does not raise change
                // handling, and so that a removed row does not stay subscribed.
                category.PropertyChanged -= CategoryPropertyChanged;
                // Several unsaved rows can exist; extra ones are removed, but the last one is
                // reset and kept as the blank entry row.
                if (categories.Count(item => item.Id <= 0) > 1)
                {
                    _ = categories.Remove(category);
                }
                else
                {
                    category.Reset();
                    category.PropertyChanged += CategoryPropertyChanged;
                }
            }
            else if (category.Backup is not null)
            {
                category.RestoreBackup();
            }
            else
            {
                // With no backup, the stored values are reloaded from the service.
                BusyWaiter.SetBusyState(nameof(CategoryCancelEdit), true);

                var query = new CategoryQuery(category.Id);

                // Get Category from database.
                _ = CommandFacade
                    .SendQuery<CategoryQueryResult>(query)
                    .ContinueWith(task =>
                    {
                        if (!task.IsFaulted)
                        {
                            // The module of the returned category is compared with the current
                            // selection, so a reply that arrives after a module switch is ignored.
                            var currentModuleId = task.Result.Categories.Select(item => item.ModuleId).Distinct().FirstOrDefault();
                            if (SelectedModule is null || SelectedModule.Id != currentModuleId)
                            {
                                BusyWaiter.SetBusyState(nameof(CategoryCancelEdit), false);
                                return;
                            }

                            var source = task.Result.Categories.SingleOrDefault(item => item.Id == category.Id);
                            if (source is not null)
                            {
                                // Maps the stored values onto the same model instance, so bindings
                                // to it stay valid.
                                Mapper.Map(source, category);
                                category.IsEditing = false;
                            }
                        }

                        category.RaiseCanSaveAndIsVirginChanged();
                        CategorySaveAllEditingCommand.RaiseCanExecuteChanged();
                        BusyWaiter.SetBusyState(nameof(CategoryCancelEdit), false);
                    },
                    TaskScheduler.FromCurrentSynchronizationContext());
            }

            // Runs right after any of the branches above, without waiting for the reload. The row
            // stays in edit mode only if it is now blank.
            category.IsEditing = category.IsVirgin;
            category.RaiseCanSaveAndIsVirginChanged();
            CategorySaveAllEditingCommand.RaiseCanExecuteChanged();
        }

        private void CategoryDeleteConfirm(CategoryWithInUseIndicationNewModel category)
        {
            // The localized template receives the category name as its format argument.
            var statement = string.Format(CultureInfo.CurrentCulture, resourceManager.GetStringSafe("Category.Confirmation.Delete.StatementTemplate"), category.Name);
            CommonDialogHelpers.ShowConfirmationDialog(
                resourceManager,
                "Category.Confirmation.Delete.Title",
                statement.ToString,
                resourceManager.GetStringSafe("Category.Confirmation.Delete.Question").ToString,
                (bool? result) =>
                {
                    // A null result and false both count as declining, so the category is deleted
                    // only on an explicit yes.
                    if (result is not null && result.Value)
                    {
                        CategoryDelete(category);
                    }
                });
        }
    }
}
