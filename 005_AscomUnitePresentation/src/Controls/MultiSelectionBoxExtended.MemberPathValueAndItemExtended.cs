/*
 * Resolves selected values for the multi-selection combo box by reading a named public property
 * off each bound item, and toggles its drop-down when the filter text block is clicked. It also
 * defines the checkable item container, whose IsChecked changes are surfaced to listeners as a
 * plain .NET event.
 */
using Ascom.Unite.Presentation.Facades.Models;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Ascom.Unite.UtilityLibrary.Extensions;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// Represents a MultiSelectionBoxItem Extended control.
    /// </summary>
    public partial class MultiSelectionBoxExtended : ComboBox
    {
        /// <summary>
        /// A null or empty name yields the item itself. Otherwise only a public instance property
        /// with exactly that name is read, so a dotted path such as 'Address.City' finds nothing
        /// and throws. The item must be non-null once a name is given, because its runtime type is
        /// inspected.
        /// </summary>
        private object GetMemberPathValue(object item, string propertyOrFieldName)
        {
            if (Ascom.Unite.UtilityLibrary.Extensions.EnumerableExtensions.IsNullOrEmpty<char>(propertyOrFieldName))
                return item;
            var property = item.GetType().GetProperty(propertyOrFieldName, BindingFlags.Public | BindingFlags.Instance);
            if (property != null)
                return property.GetValue(item, null);
            // MultiSelectionBoxExtended can only handle public instance properties and NOT dotted path values!
            throw new ArgumentException( $"The SelectedValuePath '{propertyOrFieldName}' cannot be found on bound item of type: {item.GetType()} (OBS! MultiSelectionBoxExtended can only handle public instance properties and NOT dotted path values!)");
        }

        private void FilterTextBlockOnMouseLeftButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Each click flips the drop-down, so a second click on the filter text closes what the
            // first click opened.
            IsDropDownOpen = !IsDropDownOpen;
        }
    }

    public class MultiSelectionBoxItemExtended : ComboBoxItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool), typeof(MultiSelectionBoxItemExtended),
            new PropertyMetadata(false, OnIsCheckedChanged));

        public event EventHandler<EventArgs> IsCheckedChanged;

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        /// <summary>
        /// These are plain CLR properties rather than dependency properties, so bindings to them
        /// receive no change notification.
        /// </summary>
        public bool IsCheckBoxVisible { get; set; } = true;
        public bool IsCheckBoxEnabled { get; set; } = true;


        /// <summary>
        /// WPF calls this only when the stored value actually changes, so setting IsChecked to its
        /// current value raises nothing. The item itself is passed as the sender.
        /// </summary>
        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            if (d is MultiSelectionBoxItemExtended multiBox && multiBox.IsCheckedChanged != null)
            {
                multiBox.IsCheckedChanged(multiBox, new EventArgs());
            }
        }
    }
}
