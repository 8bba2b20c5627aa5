/*
 * Code-behind for a shared WPF view whose data context is the imported InfrastructureViewModel; it
 * turns text, key, mouse and checkbox events into calls on that view model's properties, methods
 * and Prism commands. Key presses on a category, or on one of its composite parts, first
 * revalidate the category against the whole list and refresh save availability; then Enter saves
 * and Escape cancels. Selecting a grid row only records it as CategoryLastSelected and clears the
 * selection, so later handlers act on that remembered category. Realized grid rows are tracked so
 * a category's row can be forced to re-measure its auto height.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Prism.Commands;
using Ascom.Unite.Presentation.SystemSetup.NewModels;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Ascom.Unite.Presentation.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>
    ///     This is the user control that handles the Module Settings
    /// </summary>
    [ViewExport("ModuleInformation")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ModuleInformation
    {
        /// <summary>
        /// Rows currently realized by CategoriesEdit: added on LoadingRow and removed on
        /// UnloadingRow. AutoHeightFix finds a category's row here and does nothing if it is
        /// absent.
        /// </summary>
        private readonly List<DataGridRow> categoryEditDataGridRows = new List<DataGridRow>();

        public ModuleInformation()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF injects the view model by setting DataContext; the getter returns null whenever
        /// DataContext holds anything else.
        /// </summary>
        [Import]
        public InfrastructureViewModel ViewModel
        {
            get => DataContext as InfrastructureViewModel;
            set => DataContext = value;
        }

        private void ScrollViewerPreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = (ScrollViewer)sender;
            // A positive Delta (wheel up) lowers the offset, e.g. Delta 120 at offset 300 scrolls
            // to 180. Marking the event handled stops further wheel handling, so only this viewer
            // scrolls.
            scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }

        private void WatermarkTextBoxKeyUp(object sender, KeyEventArgs e)
        {
            // Each key release copies the text into TempName; nothing is committed until focus
            // leaves and UpdateModuleNameIfChanged runs.
            ViewModel.SelectedModule.TempName = ((TextBox)sender).Text;
        }

        private void WatermarkTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.UpdateModuleNameIfChanged();
        }

        private void CategoryNameEnableChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue)
            {
                var textBox = (TextBox)sender;
                if (textBox != null)
                {
                    // Focus is requested from a short-lived worker thread that waits 20 ms. The
                    // call therefore runs after the current IsEnabled change has been processed,
                    // not inside it.
                    var thread = new Thread(SetFocus);
                    thread.Start(textBox);
                }
            }
        }

        private void SetFocus(object o)
        {
            var tb = (TextBox)o;
            if (tb != null)
            {
                Thread.Sleep(20);
                // WPF controls belong to the UI thread, so Focus is sent back through the
                // Dispatcher instead of being called on the worker thread.
                Dispatcher.BeginInvoke(new Action(() => tb.Focus()));
            }
        }

        private void CategoriesPredefinedSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any pick beyond the first entry snaps back to index 0. The combo keeps showing its
            // first entry, and picking the same entry again raises SelectionChanged again.
            if (CategoriesPredefinedCombo.SelectedIndex > 0)
            {
                CategoriesPredefinedCombo.SelectedIndex = 0;
            }
        }

        private void CategoriesOnKeyDownOrUp(object sender, KeyEventArgs e)
        {
            if (!(sender is Control control))
            {
                return;
            }

            if (!(control.DataContext is CategoryWithInUseIndicationNewModel category))
            {
                return;
            }

            // Validation runs before the Enter check, so CategorySaveCommand.CanExecute sees the
            // state after this keystroke.
            ValidateIfNecessary(e, category);

            CheckForEnterOrEscape(e, category);
        }

        /// <summary>
        /// Returns true only when a command ran: Enter saves when CanExecute allows it, and Escape
        /// always cancels. Key-up events, and presses with any modifier held, return false.
        /// </summary>
        private bool CheckForEnterOrEscape(KeyEventArgs e, CategoryWithInUseIndicationNewModel category)
        {
            if (e.IsDown && Keyboard.Modifiers == ModifierKeys.None)
            {
                if (e.Key == Key.Return && ViewModel.CategorySaveCommand.CanExecute(category))
                {
                    ViewModel.CategorySaveCommand.Execute(category);
                    return true;
                }

                if (e.Key == Key.Escape)
                {
                    ViewModel.CategoryCancelEditCommand.Execute(category);
                    return true;
                }
            }

            return false;
        }

        private void ValidateIfNecessary(KeyEventArgs e, CategoryWithInUseIndicationNewModel category)
        {
            if (e.Key != Key.Escape)
            {
                // Validates against the full category list, then raises change notifications so
                // save buttons and the save-all command re-query their state. Escape skips this
                // because the edit is being discarded.
                category.Validate(ViewModel.Categories);
                category.RaiseCanSaveAndIsVirginChanged();
                ViewModel.CategorySaveAllEditingCommand.RaiseCanExecuteChanged();
            }
        }

        private void CategoryCompositePartOnKeyDownOrUp(object sender, KeyEventArgs e)
        {
            // The sender's data context is the composite part, not the category, so the owning
            // category comes from the remembered selection.
            var category = ViewModel.CategoryLastSelected;
            if (category == null)
            {
                return;
            }

            if (!(sender is Control control))
            {
                return;
            }

            if (!(control.DataContext is CategoryCompositePartNewModel compositePart))
            {
                return;
            }

            ValidateIfNecessary(e, category);

            if (CheckForEnterOrEscape(e, category))
            {
                return;
            }

            var count = category.CompositeParts.Count;
            ViewModel.CategoryAddOrDeleteBlankCompositePartIfNecessary(category, compositePart);

            // The height fix runs only when the part list shrank and more than one part remains.
            // Example: 3 parts, blank removed → 2, so 1 < 2 < 3 and the fix runs. Shrinking from 2
            // to 1 does not run it.
            if (category.CompositeParts.Count > 1 && category.CompositeParts.Count < count)
            {
                AutoHeightFix(category);
            }
        }

        private void AutoHeightFix(CategoryWithInUseIndicationNewModel category)
        {
            var dataGridRow = categoryEditDataGridRows.SingleOrDefault(dgr => (dgr.DataContext as CategoryWithInUseIndicationNewModel) == category);
            if (dataGridRow != null)
            {
                // Setting RowHeight to 0 and then back to NaN (auto), with a layout pass after
                // each, forces the row to re-measure. It can then shrink to its new content
                // instead of keeping its old height.
                CategoriesEdit.RowHeight = 0;
                dataGridRow.UpdateLayout();
                CategoriesEdit.RowHeight = double.NaN;
                dataGridRow.UpdateLayout();
            }
        }

        private void CategoriesEditOnLoadingRow(object sender, DataGridRowEventArgs e)
        {
            // A fixed height becomes a floor and the row switches to auto size. Example: Height 30
            // → MinHeight 30, Height NaN, so the row can grow with its content but never drops
            // below 30.
            if (!double.IsNaN(e.Row.Height))
            {
                e.Row.MinHeight = e.Row.Height;
                e.Row.Height = double.NaN;
            }

            categoryEditDataGridRows.Add(e.Row);
        }

        private void CategoriesEditOnUnloadingRow(object sender, DataGridRowEventArgs e)
        {
            categoryEditDataGridRows.Remove(e.Row);
        }

        private void CategoriesEditOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Resetting SelectedIndex to -1 raises SelectionChanged again, and this check ignores
            // that second event. Clearing the selection lets a click on the same row select it
            // again.
            if (CategoriesEdit.SelectedIndex != -1)
            {
                ViewModel.CategoryLastSelected = CategoriesEdit.SelectedItem as CategoryWithInUseIndicationNewModel;
                CategoriesEdit.SelectedIndex = -1;
            }
        }

        private void CategoryEditingChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            AutoHeightFix(ViewModel.CategoryLastSelected);
        }

        private void CastCheckBoxOnToggle(object sender, RoutedEventArgs e)
        {
            var checkBox = sender as CheckBox;
            var category = ViewModel.CategoryLastSelected;
            // Disabled checkboxes are ignored. The target property is chosen by the control's
            // Name, and an indeterminate (null) IsChecked is stored as false.
            if (checkBox != null && checkBox.IsEnabled && category != null)
            {
                if (checkBox.Name == "BroadCast")
                {
                    category.BroadCast = checkBox.IsChecked.HasValue && checkBox.IsChecked.Value;
                }

                if (checkBox.Name == "MultiCast")
                {
                    category.MultiCast = checkBox.IsChecked.HasValue && checkBox.IsChecked.Value;
                }
            }
        }

        private static void ExecuteOnEnterCancelOnEsc(object sender, KeyEventArgs e, DelegateCommand updateCommand, DelegateCommand cancelEditCommand)
        {
            // Unlike CheckForEnterOrEscape, there is no key-down or CanExecute check here. The
            // command runs directly and the key is marked handled so it goes no further.
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                if (e.Key == Key.Return)
                {
                    updateCommand.Execute();
                    e.Handled = true;
                }

                if (e.Key == Key.Escape)
                {
                    cancelEditCommand.Execute();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Each of these four handlers only pairs one field's update and cancel-edit commands with
        /// the shared Enter/Escape helper.
        /// </summary>
        private void ModuleNewUriOnKeyDown(object sender, KeyEventArgs e)
        {
            ExecuteOnEnterCancelOnEsc(sender, e, ViewModel.ModuleUpdateUriCommand, ViewModel.ModuleCancelEditUriCommand);
        }

        private void ModuleNewPrefixOnKeyDown(object sender, KeyEventArgs e)
        {
            ExecuteOnEnterCancelOnEsc(sender, e, ViewModel.ModuleUpdatePrefixCommand, ViewModel.ModuleCancelEditPrefixCommand);
        }

        private void ModuleNewOperatingModeOnKeyDown(object sender, KeyEventArgs e)
        {
            ExecuteOnEnterCancelOnEsc(sender, e, ViewModel.ModuleUpdateOperatingModeCommand, ViewModel.ModuleCancelEditOperatingModeCommand);
        }

        private void ModuleNewForwardingAddressOnKeyDown(object sender, KeyEventArgs e)
        {
            ExecuteOnEnterCancelOnEsc(sender, e, ViewModel.ModuleUpdateForwardingAddressCommand, ViewModel.ModuleCancelEditForwardingAddressCommand);
        }

        private void ModuleKeyTextBlock_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Ctrl+click on the module key adds a key only when the selected module is a platform
            // server. With a null ViewModel the `?.` makes the test false and nothing runs.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (ViewModel?.SelectedModuleIsPlatformServer == true)
                {
                    ViewModel.AddModuleKeyCommand.Execute();
                }
            }
        }
    }
}
