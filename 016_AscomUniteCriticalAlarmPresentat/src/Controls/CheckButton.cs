/*
 * Button with two extra bindable opacity values that its style can use to draw checked and
 * indeterminate looks; the class adds no logic of its own, so what these values mean on screen is
 * decided by the style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
    public class CheckButton : System.Windows.Controls.Button
    {
        public CheckButton()
        {
            // Makes WPF look up the theme style keyed by CheckButton rather than the one for
            // Button.
            DefaultStyleKey = typeof(CheckButton);
        }

        public double IsCheckedOpacity
        {
            get => (double)GetValue(IsCheckedOpacityProperty);
            set => SetValue(IsCheckedOpacityProperty, value);
        }

        /// <summary>
        /// Both opacities default to 0.0, fully transparent, until they are set or styled.
        /// </summary>
        public static readonly DependencyProperty IsCheckedOpacityProperty =
            DependencyProperty.Register(
                nameof(IsCheckedOpacity),
                typeof(double),
                typeof(CheckButton),
                new PropertyMetadata(0.0));

        public double IsIndeterminateOpacity
        {
            get => (double)GetValue(IsIndeterminateOpacityProperty);
            set => SetValue(IsIndeterminateOpacityProperty, value);
        }

        public static readonly DependencyProperty IsIndeterminateOpacityProperty =
            DependencyProperty.Register(
                nameof(IsIndeterminateOpacity),
                typeof(double),
                typeof(CheckButton),
                new PropertyMetadata(0.0));
    }
}
