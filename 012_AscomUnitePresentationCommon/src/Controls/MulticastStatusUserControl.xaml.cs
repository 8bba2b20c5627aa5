/*
 * WPF user control that shows a multicast status through a bindable MulticastStatusType dependency
 * property. Setting that property, by binding or by code, fires the change callback, which passes
 * the new value to UpdateVisualState to toggle the visibility of three named XAML elements. The
 * constructor forces the None state itself, because WPF runs a change callback only when a value
 * changes, never for the initial default. Tooltip text and icon width are plain dependency
 * properties with no code-behind logic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.Common.Controls
{
    public partial class MulticastStatusUserControl : UserControl
    {
        /// <summary>
        /// No explicit default is given, so the initial value is the enum's default and only later
        /// changes reach OnMulticastStatusTypeChanged.
        /// </summary>
        public static readonly DependencyProperty MulticastStatusTypeProperty = DependencyProperty.Register(
            "MulticastStatusType",
            typeof(MessagingGroupMulticastStatusType),
            typeof(MulticastStatusUserControl),
            new PropertyMetadata(OnMulticastStatusTypeChanged));

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty MulticastStatusToolTipProperty = DependencyProperty.Register(
            "MulticastStatusToolTip",
            typeof(string),
            typeof(MulticastStatusUserControl),
            new PropertyMetadata(string.Empty));

        /// <summary>
        /// Defaults to 15.0 until a binding or setter overrides it; no validate callback is
        /// registered, so any double is stored as given.
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(
            "IconWidth",
            typeof(double),
            typeof(MulticastStatusUserControl),
            new PropertyMetadata(15.0));

        public MulticastStatusUserControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the named elements exist only from then on;
            // it sets an explicit all-collapsed state because the change callback has not fired
            // yet.
            UpdateVisualState(MessagingGroupMulticastStatusType.None);
        }

        public MessagingGroupMulticastStatusType MulticastStatusType
        {
            get => (MessagingGroupMulticastStatusType)GetValue(MulticastStatusTypeProperty);
            set => SetValue(MulticastStatusTypeProperty, value);
        }

        public string MulticastStatusToolTip
        {
            get => (string)GetValue(MulticastStatusToolTipProperty);
            set => SetValue(MulticastStatusToolTipProperty, value);
        }

        public double IconWidth
        {
            get => (double)GetValue(IconWidthProperty);
            set => SetValue(IconWidthProperty, value);
        }

        private static void OnMulticastStatusTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Does nothing if the dependency object is not this control type.
            if (d is MulticastStatusUserControl control)
            {
                // For example, setting Error makes errorIcon visible and collapses the pending
                // icon and the ok placeholder.
                control.UpdateVisualState((MessagingGroupMulticastStatusType)e.NewValue);
            }
        }

        /// <summary>
        /// Exactly one icon at most is visible: pending for Pending, error for Error, none for
        /// None and Ok.
        /// </summary>
        private void UpdateVisualState(MessagingGroupMulticastStatusType type)
        {
            switch (type)
            {
                case MessagingGroupMulticastStatusType.None:
                    okPlaceholder.Visibility = Visibility.Collapsed;
                    pendingIcon.Visibility = Visibility.Collapsed;
                    errorIcon.Visibility = Visibility.Collapsed;
                    break;
                case MessagingGroupMulticastStatusType.Pending:
                    okPlaceholder.Visibility = Visibility.Collapsed;
                    pendingIcon.Visibility = Visibility.Visible;
                    errorIcon.Visibility = Visibility.Collapsed;
                    break;
                case MessagingGroupMulticastStatusType.Error:
                    okPlaceholder.Visibility = Visibility.Collapsed;
                    pendingIcon.Visibility = Visibility.Collapsed;
                    errorIcon.Visibility = Visibility.Visible;
                    break;
                // Ok shows nothing, so only problem states draw attention; the ok
                // placeholder stays collapsed in every case.
                case MessagingGroupMulticastStatusType.Ok:
                    okPlaceholder.Visibility = Visibility.Collapsed;
                    pendingIcon.Visibility = Visibility.Collapsed;
                    errorIcon.Visibility = Visibility.Collapsed;
                    break;
                // A value outside the four named cases, such as an integer cast to the enum,
                // throws from inside the SetValue call or binding update that triggered the
                // change.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
