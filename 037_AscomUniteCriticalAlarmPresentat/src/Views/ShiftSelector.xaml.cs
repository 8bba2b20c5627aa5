/*
 * Shared shift-picker control that keeps a path list box of shifts and a date picker in step.
 * Picking a shift in the list sets the picker's date. Picking a date runs the view model's
 * ToDateCommand. A change in list items re-bounds the calendar. Mouse-press flags let only the
 * first selection change during one press go through.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Ascom.Unite.Presentation;
using Ascom.Unite.CriticalAlarm.Presentation.WorkShift.ViewModels;
using System.Windows.Input;
using Ascom.Unite.CriticalAlarm.Presentation.Common.Models;
using Ascom.Unite.CriticalAlarm.Presentation.Models;

namespace Ascom.Unite.CriticalAlarm.Presentation.WorkShift.Views
{
	[ViewExport("ShiftSelector")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class ShiftSelector : UserControl
	{
        bool inSelectionChanged = false;
        /// <summary>
        /// mouseSelect is set on mouse down and cleared on mouse up. mouseSelectCount counts
        /// selection changes handled during that press.
        /// </summary>
        bool mouseSelect = false;
        int mouseSelectCount = 0;

        private static object lockObject = new object();

        public ShiftSelector()
        {
            InitializeComponent();
            ClearCalendar();
            // Keeps the calendar's allowed range in step with the items loaded into the list.
            pathListBox.ItemContainerGenerator.ItemsChanged += ItemContainerGeneratorItemsChanged;
        }

        [Import]
        public ShiftSelectorViewModel ViewModel
		{
			get { return DataContext as ShiftSelectorViewModel; }
			set { DataContext = value; }
		}

        private void ItemContainerGeneratorItemsChanged(object sender, System.Windows.Controls.Primitives.ItemsChangedEventArgs e)
        {
            var items = pathListBox.Items;
            // With 10 items, the range runs from the Start of items[1] to the Start of items[7].
            // With three or fewer items, the calendar is pinned to today.
            if (items.Count > 3)
            {
                datePicker.SelectedDate = null;
                datePicker.DisplayDateStart = ((WorkShiftGuiModel)items[1]).Start;
                datePicker.DisplayDateEnd = ((WorkShiftGuiModel)items[items.Count - 3]).Start;
            }
            else
            {
                ClearCalendar();
            }
        }

        private void ClearCalendar()
        {
            datePicker.DisplayDateStart = DateTime.Today;
            datePicker.DisplayDateEnd = DateTime.Today;
        }

        private void PathListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Ignored while shifts load and for any strategy other than FourteenDays.
            if (ViewModel.IsLoadingWorkShifts || ViewModel.Strategy != Ascom.Unite.Presentation.Facades.Models.WorkShiftStrategy.FourteenDays) 
                return;

            if (this.mouseSelect)
            {
                if (mouseSelectCount >= 1)
                {
                    // Later changes in the same press are pulled back to StartItemIndex + 1. For
                    // example, with StartItemIndex 4 the selection is forced to 5; with
                    // StartItemIndex 0 it is left as is.
                    if (pathListBox.SelectedIndex != (int)pathListBox.StartItemIndex + 1 && (int)pathListBox.StartItemIndex > 0)
                    {
                        pathListBox.SelectedIndex = (int)pathListBox.StartItemIndex + 1;
                    }
                    return;
                }
                else
                {
                    mouseSelectCount++;
                }
            }

            // Anchors the view one item before the selection. Index 0 or -1 gives 0.
            pathListBox.StartItemIndex = pathListBox.SelectedIndex > 0 ? pathListBox.SelectedIndex - 1 : 0;

            // The list scroll is already updated at this point; empty placeholders and missing
            // items leave the date unchanged.
            if (e.AddedItems == null || e.AddedItems.Count < 1 || e.AddedItems[0] == null || e.AddedItems[0].GetType()== typeof(EmptyWorkShiftModel)) return;

            DateTime displayed = ((WorkShiftGuiModel)e.AddedItems[0]).Start;
            DateTime showing = datePicker.SelectedDate ?? default(DateTime);
            // Compares the date only, so a shift on the day already shown does not reset the
            // picker.
            if (displayed.Year == showing.Year &&
                    displayed.Month == showing.Month &&
                    displayed.Day == showing.Day)
            {
                return;
            }
            datePicker.SelectedDate = displayed;
        }

        private void DatePickerSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems == null || e.AddedItems.Count < 1 || e.AddedItems[0] == null) return;

            var date = (DateTime)e.AddedItems[0];

            // The command decides whether the date is valid before it runs.
            if (ViewModel.ToDateCommand.CanExecute(date))
            {
                ViewModel.ToDateCommand.Execute(date);
            }
        }

        private void PathListBoxOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseSelect = true;
            mouseSelectCount = 0;
        }

        private void PathListBoxOnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Re-anchors the list on the final selection and ends the press, so keyboard changes
            // are handled normally again.
            pathListBox.StartItemIndex = pathListBox.SelectedIndex > 0 ? pathListBox.SelectedIndex - 1 : 0;
            mouseSelect = false;
        }

        private void PathListBoxOnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marks double and later clicks as handled so they go no further.
            if (e.ClickCount > 1)
            {
                e.Handled = true;
            }
        }
    }
}
