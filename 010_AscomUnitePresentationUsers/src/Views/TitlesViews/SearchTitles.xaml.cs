/*
 * Code-behind for the title search view, handling double-click editing and deletion of titles. A
 * double-click on the title list runs the view model's edit command when that command allows it.
 * The delete handler lists the selected titles and asks the view model which of them are in use.
 * If any selected title is in use, it shows a warning and deletes nothing. Otherwise it asks for
 * confirmation and then runs the single or bulk delete command, depending on how many titles are
 * selected.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Ascom.Unite.Presentation.Facades;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.Users.Utilities;

namespace Ascom.Unite.Presentation.Users.Views.TitlesViews
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using Ascom.Unite.Presentation.Users.ViewModels;
    using Resources;

    /// <summary>
    /// The search titles view.
    /// </summary>
    [ViewExport("SearchTitles")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SearchTitles : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTitles"/> class.
        /// </summary>
        public SearchTitles()
        {
            this.InitializeComponent();
            // Registered with handledEventsToo set to true, so the handler still runs when an
            // element inside the list has already marked the click handled.
            this.ListTitles.AddHandler(MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.ListTitlesMouseLeftButtonDown), true);
        }

        /// <summary>
        /// Gets or sets the <see cref="ViewModel"/>. ViewModel for the title search.
        /// </summary>
        [Import]
        public SearchTitlesViewModel ViewModel
        {
            get
            {
                return this.DataContext as SearchTitlesViewModel;
            }

            set
            {
                this.DataContext = value;
            }
        }

        /// <summary>
        /// Called when [imports satisfied].
        /// </summary>
        public void OnImportsSatisfied()
        {
            // This method should be here according Interface
        }

        private void ListTitlesMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount of 2 restricts editing to double-clicks, and CanExecute is checked first
            // so a double-click does nothing when editing is not allowed.
            if (e.ClickCount == 2 && this.ViewModel.EditTitleCommand.CanExecute())
            {
                this.ViewModel.EditTitleCommand.Execute();
            }
        }

        private void DeleteButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var isMultiDelete = this.ListTitles.SelectedItems.Count > 1;
            var stringBuilder = new StringBuilder();
            var warningBuilder = new StringBuilder();

            stringBuilder.AppendLine(LocalizationResource.Titles_Confirmation_DeleteTitle_StatementStart);

            var count = 0;

            var warning = false;
            // Builds two lists in one pass. For example, selecting A and B with only B in use
            // gives "'A', 'B'" in the confirmation text and "'B'" in the warning.
            this.ListTitles.SelectedItems.Cast<CompetenceTitleModel>().ToList().ForEach(title =>
                {
                    // The post-increment means the first title gets no leading comma and every
                    // later one does.
                    if (count++ > 0)
                        stringBuilder.Append(", ");

                    if (this.ViewModel.GetCompetenceTitleIdsInUse(title.Id))
                    {
                        // The warning flag also marks that an in-use name has already been
                        // written, so only names after the first get a comma.
                        if (warning)
                            warningBuilder.Append(", ");

                        warning = true;
                        warningBuilder.AppendFormat("'{0}'", title.Name);
                    }
                    
                    stringBuilder.AppendFormat("'{0}'", title.Name);
                });


            stringBuilder.Append(".");
            if (warning)
            {
                if (isMultiDelete)
                {
                    // The two inserts at index 0 run in reverse, so the text reads: in-use header,
                    // newline, then the names.
                    warningBuilder.Insert(0, Environment.NewLine).Insert(0, LocalizationResource.Titles_Information_DeleteTitle_IsInUse);
                }
                else
                {
                    // With one title selected, the collected names are dropped and replaced by the
                    // helper's feedback text. The .Result call blocks until that text is ready.
                    warningBuilder.Clear();
                    var stringText =
                        GetTitleFeedbackHelper.GetTitleInUseFeedbackString(
                            (CompetenceTitleModel)ListTitles.SelectedItem,
                            LocalizationResource.Title_TitleInformation_InUseFeedback).Result;
                    warningBuilder.Insert(0, stringText);
                }
                // Only an information dialog is shown on this path, so nothing is deleted while
                // any selected title is in use.
                CommonDialogHelpers.ShowInformationDialog(() => LocalizationResource.Titles_Confirmation_DeleteTitle_Title.ToString(), warningBuilder.ToString, ModalDialogIconType.Warning);          
            }
            else
            {
                CommonDialogHelpers.ShowConfirmationDialog(
                LocalizationResource.Titles_Confirmation_DeleteTitle_Title,
                stringBuilder.ToString(),
                LocalizationResource.MessagingGroups_Confirmation_DeleteMessagingGroups_Question,
                result =>
                {
                    // Deletion runs only on an explicit true result. A null or false result
                    // cancels.
                    if (result.HasValue && result.Value)
                    {
                        if (isMultiDelete)
                        {
                            // Passes a list copied from the current selection to the bulk delete
                            // command.
                            this.ViewModel.DeleteAllCommand.Execute(this.ListTitles.SelectedItems.Cast<CompetenceTitleModel>().ToList());
                        }
                        else
                        {
                            this.ViewModel.DeleteCommand.Execute();
                        }
                    }
                });
            }
        }

    }
}
