/*
 * A ComboBox whose item containers carry check boxes, kept in two-way sync with a bound
 * SelectedItems collection that holds item values picked out through SelectedValuePath. Changes to
 * the collection re-check the containers, and checking or unchecking a container rebuilds the
 * collection. Each sync runs between UnsubscribeFromEvents and SubscribeToEvents, so the changes
 * it makes happen while those subscriptions are off. Containers are checked when they are
 * prepared, which covers items whose containers do not exist yet at sync time.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Controls
{
    [TemplatePart(Name = "FilterText", Type = typeof(TextBlock))]
    public partial class MultiSelectionBoxExtended : ComboBox
    {
        /// <summary>
        /// Template part named "FilterText". It is null when the template has no such TextBlock, so
        /// every use checks it first.
        /// </summary>
        private TextBlock filterTextBlock;

        /// <summary>
        /// Setting this runs OnSelectedItemsChanged, which checks the matching containers and
        /// resubscribes.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register(nameof(SelectedItems), typeof(INotifyCollectionChanged), typeof(MultiSelectionBoxExtended),
                new PropertyMetadata(OnSelectedItemsChanged));

        public static readonly DependencyProperty SelectionTextProperty =
            DependencyProperty.Register(nameof(SelectionText), typeof(string), typeof(MultiSelectionBoxExtended),
                new PropertyMetadata(null));

        public static readonly DependencyProperty SelectionFormatProperty =
            DependencyProperty.Register(nameof(SelectionFormat), typeof(string), typeof(MultiSelectionBoxExtended),
                new PropertyMetadata(null));

        static MultiSelectionBoxExtended()
        {
            // Points the default style lookup at this type, so a theme style keyed on
            // MultiSelectionBoxExtended supplies the template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiSelectionBoxExtended),
                new FrameworkPropertyMetadata(typeof(MultiSelectionBoxExtended)));
        }

        /// <summary>
        /// The text that gets shown in the closed combobox
        /// </summary>
        public string SelectionText
        {
            get { return (string)GetValue(SelectionTextProperty); }
            set { SetValue(SelectionTextProperty, value); }
        }

        /// <summary>
        /// A custom format string that gets applied to the selected items to generate the text
        /// shown in the combobox.
        /// </summary>
        public string SelectionFormat
        {
            get { return (string)GetValue(SelectionFormatProperty); }
            set { SetValue(SelectionFormatProperty, value); }
        }

        /// <summary>
        /// List of selected objects.
        /// This <see cref="INotifyCollectionChanged" /> needs to be an <see cref="IList" />
        /// to be able to select the items.
        /// </summary>
        public INotifyCollectionChanged SelectedItems
        {
            get { return (INotifyCollectionChanged)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template can change, so the part is fetched again on each apply.
            filterTextBlock = GetTemplateChild("FilterText") as TextBlock;
            if (filterTextBlock != null)
            {
                filterTextBlock.MouseLeftButtonDown += FilterTextBlockOnMouseLeftButtonDown;
            }

            // Refreshes the text once the template is in place, since a selection may have been
            // set before the template existed.
            UpdateFilterText();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            // Every generated container is the checkable item type, and the later casts of element
            // rely on this.
            return new MultiSelectionBoxItemExtended();
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            MultiSelectionBoxItemExtended multiSelectionBoxItem = element as MultiSelectionBoxItemExtended;

            // This checks to see if the object is of type RoleSelectionItem, and takes the
            // checkbox visibility and enabled state from it.
            if (multiSelectionBoxItem.Content.GetType().Name == "RoleSelectionItem") {
                // With dynamic, the two properties are resolved at run time, so the content type
                // need not be referenced here.
                dynamic content = multiSelectionBoxItem.Content;
                multiSelectionBoxItem.IsCheckBoxVisible = content.IsCheckBoxVisible;
                multiSelectionBoxItem.IsCheckBoxEnabled = content.IsCheckBoxEnabled;
            }

            if (SelectedItems != null)
            {
                IList boundItems = SelectedItems as IList;
                // SelectedItems holds values, not items. For example, with SelectedValuePath "Id",
                // an item with Id 7 is checked when the collection contains 7.
                object value = GetMemberPathValue(item, SelectedValuePath);
                if (boundItems.Contains(value))
                {
                    multiSelectionBoxItem.IsChecked = true;
                }
            }

            // The handler is attached on every preparation and detached again in
            // ClearContainerForItemOverride, so a recycled container never holds more than one
            // subscription.
            multiSelectionBoxItem.IsCheckedChanged += OnItemIsCheckedChanged;
        }

        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            // Detaching here stops a container that is released from the list from still updating
            // SelectedItems.
            base.ClearContainerForItemOverride(element, item);

            (element as MultiSelectionBoxItemExtended).IsCheckedChanged -= OnItemIsCheckedChanged;
        }

        private static void OnSelectedItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing the binding leaves the current checks and subscriptions as they are.
            if (e.NewValue == null)
            {
                return;
            }

            MultiSelectionBoxExtended msb = (MultiSelectionBoxExtended)sender;
            INotifyCollectionChanged incc = e.NewValue as INotifyCollectionChanged;

            if (incc != null)
            {
                msb.UnsubscribeFromEvents();
                // The new collection drives the check states here, before events are subscribed
                // again.
                msb.UpdateSelectionFromSelectedItems(incc as IList);
                msb.SubscribeToEvents();
            }
            else
            {
                throw new ArgumentException("You can only bind the SelectedItems property to a collection that implements the INotifyCollectionChanged interface (such as ObservableCollection<>)");
            }
        }

        private void OnNotifySelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (SelectedItems == null)
            {
                return;
            }

            // Any change to the bound collection (add, remove or reset) leads to a full resync
            // rather than an incremental one.
            UnsubscribeFromEvents();
            UpdateSelectionFromSelectedItems(SelectedItems as IList);
            SubscribeToEvents();
        }

        private void OnItemIsCheckedChanged(object sender, EventArgs e)
        {
            if (sender is MultiSelectionBoxItemExtended)
            {
                // A checked or unchecked container rebuilds SelectedItems. While that happens, the
                // subscriptions are off.
                UnsubscribeFromEvents();
                UpdateSelectedItemsFromSelection();
                SubscribeToEvents();
            }
        }

        /// <summary>
        /// Updates the checked selections based on the items in the
        /// bound SelectedItems property.
        /// </summary>
        /// <param name="boundValues">IList of values.</param>
        private void UpdateSelectionFromSelectedItems(IList boundValues)
        {
            // In the designer the sync is skipped, so bound sample data cannot throw here.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            if (boundValues == null)
            {
                throw new ArgumentException("You can only bind the SelectedItems property to a collection implementing IList!");
            }

            // Clears every realized container first, so values that were removed from the
            // collection lose their check. ContainerFromItem returns null for items with no
            // container yet, and those are checked later in PrepareContainerForItemOverride.
            foreach (object source in Items)
            {
                MultiSelectionBoxItemExtended multiSelectionBoxItem = ItemContainerGenerator.ContainerFromItem(source) as MultiSelectionBoxItemExtended;
                if (multiSelectionBoxItem != null && multiSelectionBoxItem.IsChecked)
                {
                    multiSelectionBoxItem.IsChecked = false;
                }
            }

            foreach (object value in boundValues)
            {
                object source = GetItemBasedOnValue(value);
                if (source == null)
                {
                    // Each value in the collection must match an item. One value that matches no
                    // item stops the sync with this exception.
                    throw new ArgumentOutOfRangeException("SelectedItems value {0} does not match any of the items!".Args(value));
                }
                MultiSelectionBoxItemExtended multiSelectionBoxItem = ItemContainerGenerator.ContainerFromItem(source) as MultiSelectionBoxItemExtended;
                if (multiSelectionBoxItem != null)
                {
                    multiSelectionBoxItem.IsChecked = true;
                }
            }

            // The closed-box text is refreshed once, after all checks are set.
            UpdateFilterText();
        }
    }
}
