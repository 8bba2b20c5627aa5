/*
 * A ComboBoxItem with an IsChecked dependency property that raises the plain IsCheckedChanged
 * event when the value changes, whether code or a binding set it, so the owning MultiSelectionBox
 * can resync.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Controls

{
    public class MultiSelectionBoxItem : ComboBoxItem
    {
        public event EventHandler<EventArgs> IsCheckedChanged;

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register("IsChecked", typeof(bool), typeof(MultiSelectionBoxItem), new PropertyMetadata(false, OnIsCheckedChanged));


        private static void OnIsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var multiSelectionBoxItem = d as MultiSelectionBoxItem;

            if (multiSelectionBoxItem != null)
            {
                // WPF calls this callback only when the value actually differs, so setting the
                // same value raises no event.
                if (multiSelectionBoxItem.IsCheckedChanged != null)
                    multiSelectionBoxItem.IsCheckedChanged.Invoke(multiSelectionBoxItem, new EventArgs());
            }
        }
    }
}
