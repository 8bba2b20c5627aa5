/*
 * A templated WPF control that lists AlarmSelectorEventType items in list boxes taken from its
 * template, one per side. It keeps its SelectedEventType dependency property and every list box it
 * found pointing at the same item. A click in a list box sets SelectedEventType. A change to
 * SelectedEventType, from a binding or from code, is pushed back into all the list boxes, but only
 * after OnApplyTemplate has located them. EventTypes is checked to hold only
 * AlarmSelectorEventType items, and the content border turns light grey while the selection has no
 * event kind.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ascom.Unite.CriticalAlarm.Presentation.Common.Controls
{
    // When using that control a stackpanel is used. When using a gid as the parent the sizing is ignored, that can cause excessive
    // whitespace around the control.
    public class AlarmViewSelector : ContentControl
    {
        /// <summary>
        /// Default for EventTypes, shared by every instance that never sets it. It is built during
        /// type initialisation, so a failed AsEventKindGuid lookup here would surface as a
        /// TypeInitializationException.
        /// </summary>
        private static readonly List<AlarmSelectorEventType> DefaultEventTypes = new List<AlarmSelectorEventType>()
        {
            AlarmSelectorEventType.Create("Patient monitor event", AlarmSelectorAlarmType.PatientMonitor.AsEventKindGuid(), "ALL")
        };

        public static readonly DependencyProperty SelectedEventTypeProperty = DependencyProperty.Register(nameof(SelectedEventType), typeof(AlarmSelectorEventType), typeof(AlarmViewSelector), new PropertyMetadata(null, OnSelectedEventTypeChanged));
        /// <summary>
        /// A default value does not invoke OnEventTypesChanged, so DefaultEventTypes is never
        /// validated here and never cached in the eventTypes field.
        /// </summary>
        public static readonly DependencyProperty EventTypesProperty = DependencyProperty.Register(nameof(EventTypes), typeof(IEnumerable), typeof(AlarmViewSelector), new PropertyMetadata(DefaultEventTypes, OnEventTypesChanged));
        public static readonly DependencyProperty TypeSelectorBackgroundProperty = DependencyProperty.Register(nameof(TypeSelectorBackground), typeof(Brush), typeof(AlarmViewSelector), new PropertyMetadata(null));
        public static readonly DependencyProperty AllButtonTooltipProperty = DependencyProperty.Register(nameof(AllButtonTooltip), typeof(string), typeof(AlarmViewSelector), new PropertyMetadata(null));
        public static readonly DependencyProperty EnableEventTypeButtonProperty = DependencyProperty.Register(nameof(EnableEventTypeButton), typeof(bool), typeof(AlarmViewSelector), new PropertyMetadata(false));
        /// <summary>
        /// Defaults to Right. A change only triggers a new arrange pass through OnDockChanged.
        /// </summary>
        public static readonly DependencyProperty DockProperty = DependencyProperty.Register(nameof(Dock), typeof(Dock), typeof(AlarmViewSelector), new PropertyMetadata(System.Windows.Controls.Dock.Right, OnDockChanged));

        /// <summary>
        /// Template parts. They are null until OnApplyTemplate and stay null when the template
        /// lacks a part or the part has another type, so each use checks for null first.
        /// </summary>
        private Border contentBorder;
        private ListBox eventsListBoxLeft;
        private ListBox eventsListBoxTop;
        private ListBox eventsListBoxRight;
        private ListBox eventsListBoxBottom;

        /// <summary>
        /// Last non-null EventTypes value seen by OnEventTypesChanged. Setting EventTypes to null
        /// keeps the previous list here.
        /// </summary>
        private IEnumerable eventTypes;

        public AlarmViewSelector()
        {
            this.DefaultStyleKey = typeof(AlarmViewSelector);
        }

        public AlarmSelectorEventType SelectedEventType
        {
            get => (AlarmSelectorEventType)this.GetValue(SelectedEventTypeProperty);
            set => this.SetValue(SelectedEventTypeProperty, value);
        }

        public IEnumerable EventTypes
        {
            get => (IEnumerable)GetValue(EventTypesProperty);
            set => SetValue(EventTypesProperty, value);
        }

        public Brush TypeSelectorBackground
        {
            get => (Brush)GetValue(TypeSelectorBackgroundProperty);
            set => SetValue(TypeSelectorBackgroundProperty, value);
        }

        public string AllButtonTooltip
        {
            get => (string)GetValue(AllButtonTooltipProperty);
            set => SetValue(AllButtonTooltipProperty, value);
        }

        public bool EnableEventTypeButton
        {
            get => (bool)GetValue(EnableEventTypeButtonProperty);
            set => SetValue(EnableEventTypeButtonProperty, value);
        }

        public Dock Dock
        {
            get => (Dock)GetValue(DockProperty);
            set => SetValue(DockProperty, value);
        }

        /// <summary>
        /// Every list box found shares one SelectionChanged handler. A SelectedEventType assigned
        /// before this point was not pushed into the list boxes, because OnSelectedEventTypeChanged
        /// returns early without parts. They pick up the selection only on its next change.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.contentBorder = this.GetTemplateChild("ContentBorder") as Border;
            this.eventsListBoxLeft = this.GetTemplateChild("EventsListBoxLeft") as ListBox;
            this.eventsListBoxTop = this.GetTemplateChild("EventsListBoxTop") as ListBox;
            this.eventsListBoxRight = this.GetTemplateChild("EventsListBoxRight") as ListBox;
            this.eventsListBoxBottom = this.GetTemplateChild("EventsListBoxBottom") as ListBox;

            if (this.eventsListBoxLeft != null)
            {
                this.eventsListBoxLeft.SelectionChanged += EventSelectionChanged;
            }

            if (this.eventsListBoxTop != null)
            {
                this.eventsListBoxTop.SelectionChanged += EventSelectionChanged;
            }

            if (this.eventsListBoxRight != null)
            {
                this.eventsListBoxRight.SelectionChanged += EventSelectionChanged;
            }

            if (this.eventsListBoxBottom != null)
            {
                this.eventsListBoxBottom.SelectionChanged += EventSelectionChanged;
            }
            this.UpdateVisualState();
        }

        private static void OnEventTypesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is AlarmViewSelector alarmSelector))
            {
                return;
            }

            var eventTypes = e.NewValue as IEnumerable;
            if (eventTypes == null)
            {
                return;
            }

            alarmSelector.eventTypes = eventTypes;

            // Any stops at the first item that is not an AlarmSelectorEventType. A null item also
            // fails the is test and raises the ArgumentException.
            if (alarmSelector.eventTypes.Cast<object>().Any(type => !(type is AlarmSelectorEventType)))
            {
                throw new ArgumentException(nameof(EventTypes) + " can only be bound to items of type " + nameof(AlarmSelectorEventType) + "!");
            }
        }

        private static void OnSelectedEventTypeChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (!(dependencyObject is AlarmViewSelector alarmSelector))
            {
                return;
            }

            // Before the template is applied there is nothing to select, so the new value is only
            // stored.
            if (alarmSelector.eventsListBoxLeft == null && alarmSelector.eventsListBoxTop == null && alarmSelector.eventsListBoxRight == null && alarmSelector.eventsListBoxBottom == null)
            {
                return;
            }

            // A null value is accepted. SetSelectedAlarmType then finds no item and clears the
            // selection in every list box.
            var newValue = (AlarmSelectorEventType)dependencyPropertyChangedEventArgs.NewValue;
            alarmSelector.SetSelectedAlarmType(newValue);
        }

        private static void OnDockChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is AlarmViewSelector alarmViewSelector)
            {
                alarmViewSelector.InvalidateArrange();
            }
        }

        private void EventSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // AddedItems is empty when an item is only deselected. FirstOrDefault then gives null
            // and SelectedEventType keeps its old value. Setting SelectedEventType runs
            // OnSelectedEventTypeChanged, which puts the same item into the other list boxes.
            // Their own SelectionChanged then assigns an equal value, which raises no further
            // change, so the loop ends.
            var selectedItem = e.AddedItems.Cast<AlarmSelectorEventType>().FirstOrDefault();
            if (selectedItem != null)
            {
                this.SelectedEventType = selectedItem;
            }

            this.UpdateVisualState();
        }

        private void SetSelectedAlarmType(AlarmSelectorEventType selectedEventType)
        {
            // If EventTypes was never set, eventTypes is null here and the default list is used.
            var selected = (this.eventTypes ?? this.EventTypes).Cast<AlarmSelectorEventType>().FirstOrDefault(et => et == selectedEventType);
            // The item is matched with ==. When nothing matches, selected is null and each list
            // box below loses its selection.
            if (this.eventsListBoxLeft != null)
            {
                this.eventsListBoxLeft.SelectedItem = selected;
            }

            if (this.eventsListBoxTop != null)
            {
                this.eventsListBoxTop.SelectedItem = selected;
            }

            if (this.eventsListBoxRight != null)
            {
                this.eventsListBoxRight.SelectedItem = selected;
            }

            if (this.eventsListBoxBottom != null)
            {
                this.eventsListBoxBottom.SelectedItem = selected;
            }
        }

        private void UpdateVisualState()
        {
            // The border is recoloured only when the template provides both ContentBorder and
            // EventsListBoxRight.
            if (this.contentBorder != null && this.eventsListBoxRight != null)
            {
                // Example: an entry whose EventKindId came from AlarmSelectorAlarmType.All is
                // null, so the border becomes light grey. An entry built with
                // EventKindGuids.Medical keeps the control's own BorderBrush.
                this.contentBorder.BorderBrush = this.SelectedEventType?.EventKindId == null || this.SelectedEventType.EventKindId == Guid.Empty
                    ? new SolidColorBrush(Colors.LightGray)
                    : this.BorderBrush;
            }
        }
    }
}
