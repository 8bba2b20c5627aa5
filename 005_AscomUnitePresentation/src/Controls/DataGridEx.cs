/*
 * Extends DataGrid with three opt-in behaviours, each switched by a dependency property whose
 * change callback attaches or removes static handlers on that grid. HiddenColumns collapses
 * columns by header. OneClick makes a single click focus and select an editable cell, and puts the
 * caret in the editor's TextBox with its text selected. Navigation opens the editor whenever the
 * current cell moves and lets arrow keys commit the edit at text boundaries. The grid also keeps
 * its sort arrows in step with the bound view when the view resets, and gives the last row a
 * bottom border.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// DataGrid
    /// </summary>
    public class DataGridEx : DataGrid
    {
        /// <summary>
        /// Dependency Property
        /// </summary>
        public static readonly DependencyProperty HiddenColumnsProperty = DependencyProperty.Register(
            "HiddenColumns",
            typeof(IEnumerable<string>),
            typeof(DataGridEx),
            new PropertyMetadata(HiddenColumnsChanged));

        /// <summary>
        /// Dependency property
        /// </summary>
        public static readonly DependencyProperty OneClickProperty = DependencyProperty.Register(
            "OneClick",
            typeof(bool),
            typeof(DataGridEx),
            new PropertyMetadata(OneClickChanged));

        /// <summary>
        /// Dependency Property
        /// </summary>
        public static readonly DependencyProperty NavigationProperty = DependencyProperty.Register("Navigation",
            typeof(bool),
            typeof(DataGridEx),
            new PropertyMetadata(NavigationChanged));

        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            // Only the row whose index equals Items.Count - 1 gets the border; with 5 items that
            // is row 4.
            if (e.Row.GetIndex() == Items.Count - 1)
            {
                e.Row.BorderThickness = new Thickness(0, 0, 0, 1);
                e.Row.BorderBrush = VerticalGridLinesBrush;
            }

            base.OnLoadingRow(e);
        }

        /// <summary>
        /// Checks if ItemsSource changes and in such case change the sort order.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            // Moving the subscription from the old source to the new one means sort arrows follow
            // only the collection currently shown. Sources that don't raise collection changes are
            // not hooked.
            if (oldValue is INotifyCollectionChanged)
            {
                (oldValue as INotifyCollectionChanged).CollectionChanged -= View_CollectionChanged;
            }

            if (newValue is INotifyCollectionChanged)
            {
                (newValue as INotifyCollectionChanged).CollectionChanged += View_CollectionChanged;
            }
        }

        /// <summary>
        /// Set sort order.
        /// </summary>
        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var view = sender as ICollectionView;
            // Only Reset notifications from an ICollectionView are acted on; adds, removes and
            // plain collections are ignored.
            if (view != null && e.Action == NotifyCollectionChangedAction.Reset)
            {
                // The last sort description decides which column shows the arrow. With [Name
                // ascending, Age descending], the column whose SortMemberPath is "Age" gets
                // Descending and every other column is cleared. If no column matches, the existing
                // arrows stay as they are.
                var sd = view.SortDescriptions.LastOrDefault();
                var c = Columns.FirstOrDefault(x => x.SortMemberPath == sd.PropertyName);

                if (c != null)
                {
                    foreach (var dataGridColumn in Columns)
                    {
                        dataGridColumn.SortDirection = null;
                    }

                    c.SortDirection = sd.Direction;
                }
            }
        }

        /// <summary>
        /// Hides columns defined in the attached property HiddenColumns.
        /// </summary>
        private static void HiddenColumnsChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            // This static callback is shared by every grid; the sender is the grid whose property
            // changed. Visibility is set only here, so it reaches only the columns present at the
            // moment of the change.
            var dg = sender as DataGrid;
            if (dg == null || args.NewValue == args.OldValue)
            {
                return;
            }

            var hc = args.NewValue as IEnumerable<string>;
            foreach (var dataGridColumn in dg.Columns)
            {
                // A column is collapsed when its Header equals one of the names, and every other
                // column is made visible. A null list shows all columns. For example, ["Id"]
                // collapses the column with header "Id".
                dataGridColumn.Visibility = hc != null && hc.Contains(dataGridColumn.Header) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        /// <summary>
        /// Handles events from arrow keys to jump between cells.
        /// </summary>
        private static void NavigationChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var dg = sender as DataGrid;
            if (dg == null || args.NewValue == args.OldValue)
            {
                return;
            }

            // True attaches both handlers to this grid and false removes them. The two work as a
            // pair: CurrentCellChanged opens the editor on the new cell, and PreviewKeyDown
            // decides when an arrow key commits the edit.
            if ((bool)args.NewValue)
            {
                dg.PreviewKeyDown += Dg_PreviewKeyDown;
                dg.CurrentCellChanged += Dg_CurrentCellChanged;
            }
            else
            {
                dg.PreviewKeyDown -= Dg_PreviewKeyDown;
                dg.CurrentCellChanged -= Dg_CurrentCellChanged;
            }
        }

        /// <summary>
        /// Automatically begin edit when navigating between cells.
        /// </summary>
        private static void Dg_CurrentCellChanged(object sender, System.EventArgs e)
        {
            var dg = sender as DataGrid;

            if (dg == null)
            {
                return;
            }

            var cell = GetDataGridCell(dg.CurrentCell);

            if (cell == null)
            {
                return;
            }

            // No editing of check boxes here.
            if (FindVisualChild<CheckBox>(cell) != null)
            {
                return;
            }

            // Moving onto an editable cell opens its editor at once. Read-only cells and cells
            // already being edited are left alone.
            if (!cell.IsEditing && !cell.IsReadOnly)
            {
                dg.BeginEdit();
            }
        }

        /// <summary>
        /// Handles events from arrow keys to jump between cells.
        /// </summary>
        private static void Dg_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var dg = sender as DataGrid;
            if (dg == null || (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Right && e.Key != Key.Left))
            {
                return;
            }

            var cell = GetDataGridCell(dg.CurrentCell);
            // Acts only while the current cell is being edited and contains a TextBox; otherwise
            // arrow keys keep their normal grid behaviour.
            if (cell == null || !cell.IsEditing)
            {
                return;
            }

            // The row position is used below to stop commits on the first row for Up and on the
            // last row for Down.
            int rowIndex = dg.Items.IndexOf(dg.CurrentItem);
            var textColumn = FindVisualChild<TextBox>(cell);

            if (textColumn == null)
            {
                return;
            }

            switch (e.Key)
            {
                // Up commits the edit unless this is the first row (index 0), and Down does the
                // same unless it is the last row. The key is not marked handled, so it continues
                // to be processed after the commit.
                case Key.Up:
                    {
                        if (rowIndex != 0)
                        {
                            dg.CommitEdit();
                        }
                    }

                    break;
                case Key.Down:
                    {
                        if (rowIndex != dg.Items.Count - 1)
                        {
                            dg.CommitEdit();
                        }
                    }

                    break;
                // Right works in steps. If the whole text is selected, as it is after the editor
                // opens, the key only moves the caret to the end. With the caret at the end, or
                // with empty text, it commits, unless this is the last visible editable column.
                // For example, with "abc" fully selected, the first Right sets the caret to 3 and
                // the second commits.
                case Key.Right:
                    if (textColumn.Text.Length > 0 && textColumn.SelectionLength == textColumn.Text.Length)
                    {
                        textColumn.CaretIndex = textColumn.Text.Length;
                    }
                    else if (textColumn.Text.Length > 0 && textColumn.CaretIndex == textColumn.Text.Length && !Equals(dg.Columns.Last(x => x.Visibility == Visibility.Visible && !x.IsReadOnly), cell.Column))
                    {
                        dg.CommitEdit();
                    }
                    else if (textColumn.Text.Length == 0 && !Equals(dg.Columns.Last(x => x.Visibility == Visibility.Visible && !x.IsReadOnly), cell.Column))
                    {
                        dg.CommitEdit();
                    }

                    break;
                // Left mirrors Right, using caret index 0 and the first visible editable column.
                case Key.Left:
                    if (textColumn.Text.Length > 0 && textColumn.SelectionLength == textColumn.Text.Length)
                    {
                        textColumn.CaretIndex = 0;
                    }
                    else if (textColumn.Text.Length > 0 && textColumn.CaretIndex == 0 && !Equals(dg.Columns.First(x => x.Visibility == Visibility.Visible && !x.IsReadOnly), cell.Column))
                    {
                        dg.CommitEdit();
                    }
                    else if (textColumn.Text.Length == 0 && !Equals(dg.Columns.First(x => x.Visibility == Visibility.Visible && !x.IsReadOnly), cell.Column))
                    {
                        dg.CommitEdit();
                    }

                    break;
            }
        }

        /// <summary>
        /// Change DataGrid to one click mode.
        /// </summary>
        private static void OneClickChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            var dg = sender as DataGrid;
            if (dg == null || args.NewValue == args.OldValue)
            {
                return;
            }

            // True attaches both handlers: the mouse handler focuses and selects the clicked cell,
            // and the edit-preparation handler focuses the editor's TextBox.
            if ((bool)args.NewValue)
            {
                dg.PreparingCellForEdit += Dg_PreparingCellForEdit;
                dg.PreviewMouseLeftButtonDown += Dg_PreviewMouseLeftButtonDown;
            }
            else
            {
                dg.PreparingCellForEdit -= Dg_PreparingCellForEdit;
                dg.PreviewMouseLeftButtonDown -= Dg_PreviewMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Get the cell from DataGridCell.
        /// </summary>
        private static DataGridCell GetDataGridCell(DataGridCellInfo cellInfo)
        {
            // The generated content's Parent is taken as the cell. The result is null when the
            // cell info has no column or no content exists for the item.
            var cellContent = cellInfo.Column?.GetCellContent(cellInfo.Item);
            return (DataGridCell)cellContent?.Parent;
        }

        
        /// <summary>
        /// Handles clicks on DataGridCell. This can result in editing or select.
        /// </summary>
        private static void Dg_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DependencyObject obj = null;
            if (e != null)
            {
                obj = e.OriginalSource as DependencyObject;
                // Walks up from the clicked element to the enclosing DataGridCell. A click outside
                // any cell leaves obj null, FindVisualParent then returns null, and the handler
                // ends.
                while (obj != null && !(obj is DataGridCell))
                {
                    obj = VisualTreeHelper.GetParent(obj);
                }
            }

            DataGridCell cell = null;
            if (obj != null)
            {
                cell = obj as DataGridCell;
            }

            var dg = FindVisualParent<DataGrid>(cell);
            // The OneClick flag is read from the nearest grid above the cell rather than from the
            // sender, so the cells of a nested grid follow that nested grid's own setting.
            if (dg == null || !(bool)dg.GetValue(OneClickProperty))
            {
                return;
            }

            if (cell != null && !cell.IsEditing && !cell.IsReadOnly)
            {
                if (!cell.IsFocused)
                {
                    cell.Focus();
                }

                // With FullRow selection the containing row is selected; otherwise the clicked
                // cell itself is selected. The event is never marked handled.
                if (dg.SelectionUnit != DataGridSelectionUnit.FullRow)
                {
                    if (!cell.IsSelected)
                    {
                        cell.IsSelected = true;
                    }
                }
                else
                {
                    var row = FindVisualParent<DataGridRow>(cell);
                    if (row != null && !row.IsSelected)
                    {
                        row.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Textbox should get focus directly when in one click mode and the cell contains a textbox.
        /// </summary>
        private static void Dg_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
        {
            // Searches only the descendants of the editing element for a TextBox; the element
            // itself is not tested. The select-all state is what the first step of the Left/Right
            // branches in Dg_PreviewKeyDown looks for.
            var textBox = FindVisualChild<TextBox>(e.EditingElement);
            if (textBox != null)
            {
                textBox.Focus();
                // Selects content to make sure that it's possible to jump between cells with left/right key.
                textBox.SelectAll();
            }
        }

        /// <summary>
        /// Does a search in the visual tree for the requested parent.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            // Starts with the element itself, so an element already of type T is returned. The
            // walk stops at the root or at a parent that isn't a UIElement, and a null start
            // returns null.
            UIElement parent = element;
            while (parent != null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// Does a search in the visual tree for the requested child type.
        /// </summary>
        private static T FindVisualChild<T>(DependencyObject element) where T : UIElement
        {
            // Depth-first, pre-order: each child is tested before its own descendants, and the
            // first match in that order is returned. The starting element is never tested.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                var child = VisualTreeHelper.GetChild(element, i);
                var correctlyTyped = child as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                var result = FindVisualChild<T>(child);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Gets or sets Hidden columns (based of name).
        /// </summary>
        public IEnumerable<string> HiddenColumns
        {
            // Names are matched against each column's Header.
            get { return (IEnumerable<string>) GetValue(HiddenColumnsProperty); }
            set { SetValue(HiddenColumnsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gets or Sets one click mode.
        /// </summary>
        public bool OneClick
        {
            // Changing this value runs OneClickChanged, which adds or removes the click and edit
            // handlers.
            get { return (bool)GetValue(OneClickProperty); }
            set { SetValue(OneClickProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gets or Sets value if DataGrid should contain navigation with left, right, up, down.
        /// </summary>
        public bool Navigation
        {
            // Changing this value runs NavigationChanged, which adds or removes the key and
            // current-cell handlers.
            get { return (bool)GetValue(NavigationProperty); }
            set { SetValue(NavigationProperty, value); }
        }
    }
}
