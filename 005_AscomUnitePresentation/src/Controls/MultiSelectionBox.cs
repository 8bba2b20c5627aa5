/*
 * A ComboBox variant that lets several items be checked at once and keeps those checks in step
 * with a bound list of selected values. Each item container is a MultiSelectionBoxItem. Its
 * IsCheckedChanged event copies checks into SelectedItems, while CollectionChanged on
 * SelectedItems copies the list back into the checks. Both directions detach the events first and
 * reattach them afterwards, so one update does not trigger the other. Values are matched to items
 * through SelectedValuePath and displayed through DisplayMemberPath, both read by reflection.
 * Every sync refreshes the template's FilterText block and SelectionText.
 */
using Ascom.Unite.UtilityLibrary.Comparers;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Presentation.Controls
{
    [TemplatePart(Name = "FilterText", Type = typeof(TextBlock))]
    public class MultiSelectionBox : ComboBox
    {
        /// <summary>
        /// Registered in the static constructor; the bound object is also used as an IList, so
        /// ObservableCollection-like lists fit.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty;
        /// <summary>
        /// The display texts of all selected items, comma-joined in the order given by
        /// NaturalSortComparer, or null when nothing is selected.
        /// </summary>
        public static readonly DependencyProperty SelectionTextProperty;
        /// <summary>
        /// Composite format for the FilterText block when more than one item is selected; the count
        /// fills {0}, and an empty value falls back to "{0} selected".
        /// </summary>
        public static readonly DependencyProperty SelectionFormatProperty;
        static MultiSelectionBox()
        {
            SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(INotifyCollectionChanged), typeof(MultiSelectionBox),
               new PropertyMetadata(new PropertyChangedCallback(OnSelectedItemsChanged)));
            SelectionTextProperty = DependencyProperty.Register("SelectionText", typeof(string), typeof(MultiSelectionBox), new PropertyMetadata(null));
            SelectionFormatProperty = DependencyProperty.Register("SelectionFormat", typeof(string), typeof(MultiSelectionBox), new PropertyMetadata(null));
            // Points the default style lookup at a style keyed by this type instead of the
            // ComboBox style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiSelectionBox), new FrameworkPropertyMetadata(typeof(MultiSelectionBox)));
        }

        public MultiSelectionBox() // constructor
        {
        }

        /// <summary>
        /// The template's FilterText block; when it is null, only SelectionText is updated.
        /// </summary>
        TextBlock filterTextBlock;

        public string SelectionText
        {
            get { return (string)GetValue(SelectionTextProperty); }
            set { SetValue(SelectionTextProperty, value); }
        }

        public string SelectionFormat
        {
            get { return (string)GetValue(SelectionFormatProperty); }
            set { SetValue(SelectionFormatProperty, value); }
        }


        public INotifyCollectionChanged SelectedItems
        {
            get
            {
                return (INotifyCollectionChanged)GetValue(SelectedItemsProperty);
            }
            set
            {
                SetValue(SelectedItemsProperty, value);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            filterTextBlock = GetTemplateChild("FilterText") as TextBlock;
            if (filterTextBlock != null)
                filterTextBlock.MouseLeftButtonDown += FilterTextBlockOnMouseLeftButtonDown;
            UpdateFilterText(); // override existing value of Filter Text supplied via Template
        }

        /// <summary>
        /// Every generated container is a MultiSelectionBoxItem, which the rest of the class casts
        /// to.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiSelectionBoxItem();
        }

        /// <summary>
        /// Sets the initial check when a container is created for an item whose value is already in
        /// SelectedItems, then listens for its check changes.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            var multiSelectionBoxItem = element as MultiSelectionBoxItem;
            if (SelectedItems != null)
            {
                var boundValues = (SelectedItems as IList);
                var value = this.GetMemberPathValue(item, this.SelectedValuePath);

                if (boundValues.Contains(value))
                {
                    multiSelectionBoxItem.IsChecked = true;
                }
            }
            // Attached even when SelectedItems is null, so later checks still reach
            // UpdateSelectedItemsFromSelection.
            multiSelectionBoxItem.IsCheckedChanged += OnItemIsCheckedChanged;
        }


        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            var multiSelectionBoxItem = element as MultiSelectionBoxItem;
            // Detaching here stops removed or recycled containers from updating the selection.
            multiSelectionBoxItem.IsCheckedChanged -= OnItemIsCheckedChanged;
        }

        /// <summary>
        /// Syncs the checks to the newly bound list with events detached, then attaches handlers to
        /// that list and to every existing container.
        /// </summary>
        private static void OnSelectedItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue == null)
            {
                return;
            }

            var multiSelectionBox = (MultiSelectionBox)sender;

            var notifyCollectionChanged = e.NewValue as INotifyCollectionChanged;
            if (notifyCollectionChanged != null)
            {
                multiSelectionBox.UnsubscribeFromEvents();
                multiSelectionBox.UpdateSelectionFromSelectedItems(notifyCollectionChanged as IList);
                multiSelectionBox.SubscribeToEvents();
                return;
            }

            throw new ArgumentException("You can only bind the SelectedItems property to a collection that implements the INotifyCollectionChanged interface (such as ObservableCollection<>)");
        }

        /// <summary>
        /// Any change to the bound list, such as an add from code, rechecks all items from scratch.
        /// </summary>
        private void OnNotifySelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (this.SelectedItems == null)
            {
                return;
            }
            UnsubscribeFromEvents();
            UpdateSelectionFromSelectedItems(this.SelectedItems as IList);
            SubscribeToEvents();
        }

        private void OnItemIsCheckedChanged(object sender, EventArgs e)
        {
            if (sender is MultiSelectionBoxItem)
            {
                UnsubscribeFromEvents(); // Prevent circular calls as we are updating SelectedItems from here and visa versa
                UpdateSelectedItemsFromSelection();
                SubscribeToEvents();
            }
        }

        /// <summary>
        /// Clears every existing check, then checks the container of each bound value, so items not
        /// in the list end up unchecked. Items without a generated container are skipped;
        /// PrepareContainerForItemOverride checks them when their container is created.
        /// </summary>
        private void UpdateSelectionFromSelectedItems(IList boundValues)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return; // To prevent DLL errors when designing in Visual Studio!

            if (boundValues == null)
                throw new ArgumentException("You can only bind the SelectedItems property to a collection implementing IList!");

            foreach (var item in this.Items)
            {
                var multiSelectionBoxItem = this.ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItem;
                if (multiSelectionBoxItem != null)
                {
                    if (multiSelectionBoxItem.IsChecked)
                    {
                        multiSelectionBoxItem.IsChecked = false;
                    }
                }
            }

            foreach (var value in boundValues)
            {
                var item = GetItemBasedOnValue(value);
                if (item == null)
                    throw new ArgumentOutOfRangeException("SelectedItems value {0} does not match any of the items!".Args(value));

                var multiSelectionBoxItem = this.ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItem;
                if (multiSelectionBoxItem != null)
                {
                    multiSelectionBoxItem.IsChecked = true;
                }

            }

            UpdateFilterText();
        }

        /// <summary>
        /// Walks every item, adds the value of a checked container that is missing from the list
        /// and removes the value of an unchecked one. Values whose item has no container are left
        /// as they are. Example with SelectedValuePath Id: checking the item with Id 7 adds 7, and
        /// the Contains test stops a repeat call from adding it twice.
        /// </summary>
        private void UpdateSelectedItemsFromSelection()
        {
            var boundValues = this.SelectedItems as IList;

            if (boundValues != null)
            {
                foreach (var item in this.Items)
                {
                    var value = GetMemberPathValue(item, this.SelectedValuePath);
                    bool valueContained = boundValues.Contains(value);

                    var multiSelectionBoxItem = this.ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItem;
                    if (multiSelectionBoxItem != null)
                    {
                        if (multiSelectionBoxItem.IsChecked && !valueContained)
                            boundValues.Add(value);
                        else if (!multiSelectionBoxItem.IsChecked && valueContained)
                            boundValues.Remove(value);
                    }
                }
            }
            UpdateFilterText();
        }

        /// <summary>
        /// Maps each bound value back to its item and builds both texts from that item list; values
        /// with no matching item are ignored here. Example: one selected item shows its display
        /// text, three show "3 selected", and none show an empty string.
        /// </summary>
        private void UpdateFilterText()
        {
            if (this.SelectedItems != null)
            {
                var selectedItems = new List<object>();

                foreach (var value in (this.SelectedItems as IList))
                {
                    var item = GetItemBasedOnValue(value);
                    if (item != null)
                        selectedItems.Add(item);
                }

                string selectionFormat = SelectionFormat.IsNullOrEmpty() ? "{0} selected" : SelectionFormat;
                if (filterTextBlock != null)
                    filterTextBlock.Text = ((selectedItems.Count > 1) ? selectionFormat.Args(selectedItems.Count) : (selectedItems.Count == 1) ? GetMemberPathValue(selectedItems[0], this.DisplayMemberPath).ToString() : string.Empty);
                SelectionText = selectedItems.Any() ? string.Join(", ", selectedItems.Select<object, string>((item => GetMemberPathValue(item, this.DisplayMemberPath).ToString())).OrderBy(text => text, new NaturalSortComparer()).ToArray()) : null;
            }
        }

        /// <summary>
        /// SubscribeToEvents and UnsubscribeFromEvents run as a pair around each sync; both reach
        /// only containers that currently exist.
        /// </summary>
        private void SubscribeToEvents()
        {
            if (SelectedItems != null)
            {
                SelectedItems.CollectionChanged += OnNotifySelectedItemsChanged;
            }

            foreach (var item in this.Items)
            {
                var multiSelectionBoxItem = this.ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItem;
                if (multiSelectionBoxItem != null)
                    multiSelectionBoxItem.IsCheckedChanged += OnItemIsCheckedChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            if (SelectedItems != null)
            {
                SelectedItems.CollectionChanged -= OnNotifySelectedItemsChanged;
            }

            foreach (var item in this.Items)
            {
                var multiSelectionBoxItem = this.ItemContainerGenerator.ContainerFromItem(item) as MultiSelectionBoxItem;
                if (multiSelectionBoxItem != null)
                    multiSelectionBoxItem.IsCheckedChanged -= OnItemIsCheckedChanged;
            }
        }

        /// <summary>
        /// Linear search that returns the first item whose SelectedValuePath value equals the given
        /// value under Equals, or null.
        /// </summary>
        private object GetItemBasedOnValue(object value)
        {
            foreach (var item in this.Items)
            {
                if (Equals(this.GetMemberPathValue(item, this.SelectedValuePath), value))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads one public instance property by name; an empty path returns the item itself, so
        /// plain value items work without a path. A missing property throws ArgumentException.
        /// </summary>
        private object GetMemberPathValue(object item, string propertyOrFieldName)
        {
            // simple invocation (no dotted path going on)!
            if (propertyOrFieldName.IsNullOrEmpty())
            {
                return item;
            }
            var property = item.GetType().GetProperty(propertyOrFieldName, BindingFlags.Public | BindingFlags.Instance);
            if (property != null)
            {
                return property.GetValue(item, null);
            }
            // Note: Properties with index parameters are not supported by MultiSelectionBox. In such cases you should write your own conversion, for instance using a dictionary as a value converter.
            throw new ArgumentException(
                "The SelectedValuePath '{0}' cannot be found on bound item of type: {1} (OBS! MultiSelectionBox can only handle public instance properties and NOT dotted path values!)".Args(
                    propertyOrFieldName, item.GetType()));
        }


        /// <summary>
        /// Clicking the summary text toggles the drop-down between open and closed.
        /// </summary>
        private void FilterTextBlockOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            IsDropDownOpen = !IsDropDownOpen;
        }
    }
}
