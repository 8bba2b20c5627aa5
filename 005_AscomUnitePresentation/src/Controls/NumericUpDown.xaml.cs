/*
 * Integer spinner control whose every change to Value, whether from the buttons, typing or a
 * binding, runs through HandleValueChange. That method refreshes which step buttons are enabled
 * and pulls out-of-range values back to the last accepted one. Stepping itself does no bounds
 * check and relies on the buttons being disabled at the limits.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for NumericUpDown.xaml
    /// </summary>
    public partial class NumericUpDown : UserControl
    {
        public NumericUpDown()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Identifies the <see cref="Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(@"Value", typeof(int), typeof(NumericUpDown),
                new PropertyMetadata(0, ValueChanged));

        /// <summary>
        /// Holds the last in-range, non-zero Value. It starts at 0 and is what an out-of-range
        /// Value reverts to.
        /// </summary>
        private int prevValue;

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is NumericUpDown nudown)
            {
                nudown.HandleValueChange();
            }
        }

        public int Value
        {
            get => (int) GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int Minimum { get; set; }
        public int Maximum { get; set; }
        public int DefaultValue { get; set; }

        private bool OkToStep(bool up)
        {
            return up ? Value < Maximum : Value > Minimum;
        }

        /// <summary>
        /// There is no range check here. Instead, HandleValueChange disables the up or down button
        /// once Value reaches Maximum or Minimum.
        /// </summary>
        private void Step(bool up)
        {
            if (up)
            {
                Value++;
            }
            else
            {
                Value--;
            }
        }

        private void UpClick(object sender, RoutedEventArgs e)
        {
            Step(true);
        }

        private void DownClick(object sender, RoutedEventArgs e)
        {
            Step(false);
        }

        private void NumericTextPreview(object sender, TextCompositionEventArgs e)
        {
            int addedValue;
            // Only the newly entered text is parsed, not the whole box content. With Minimum 1, a
            // typed '0' is blocked, and a non-digit such as '-' is always blocked.
            if (int.TryParse(e.Text, out addedValue))
            {
                if (addedValue > Maximum || addedValue < Minimum)
                {
                    e.Handled = true;
                }
            }
            else
            {
                e.Handled = true;
            }
        }

        private void HandleValueChange()
        {
            CommandUp.IsEnabled = OkToStep(true);
            CommandDown.IsEnabled = OkToStep(false);

            // Zero is never recorded. With Minimum -5 and Maximum 5, moving from 3 to 0 keeps
            // prevValue at 3.
            if (Value != 0 && Value <= Maximum && Value >= Minimum)
            {
                prevValue = Value;
            }

            // The reassignment fires ValueChanged once more, which refreshes the buttons for the
            // restored value. For example, with Minimum 1, Maximum 10 and a last value of 4, a
            // bound value of 12 becomes 4.
            if (Value > Maximum || Value < Minimum)
            {
                Value = prevValue;
            }
        }
    }
}
