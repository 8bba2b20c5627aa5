/*
 * Overlays watermark text on a text box, password box or combo box placed as content, by switching
 * between two visual states of the control's template. OnApplyTemplate subscribes to the child's
 * focus, edit and load events, and every handler leads into one state update. Gaining focus hides
 * the watermark. Every other event shows it again if the child holds no value, even while the
 * child is still focused.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Assign.Controls
{
    public class Watermark : ContentControl
    {
        public static readonly DependencyProperty WatermarkTextProperty;

        public static readonly DependencyProperty WatermarkStyleProperty;

        /// <summary>
        /// The static constructor registers the properties and the default style key before any
        /// instance exists. The key override makes WPF look up a template keyed to this type
        /// instead of the ContentControl one.
        /// </summary>
        static Watermark()
        {
            WatermarkTextProperty = DependencyProperty.Register(
                "WatermarkText",
                typeof(string),
                typeof(Watermark),
                new PropertyMetadata(string.Empty));

            WatermarkStyleProperty = DependencyProperty.Register(
                "WatermarkStyle",
                typeof(Style),
                typeof(Watermark),
                new PropertyMetadata(null));

            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(Watermark),
                new FrameworkPropertyMetadata(typeof(Watermark)));
        }

        public string WatermarkText
        {
            get => (string) this.GetValue(WatermarkTextProperty);
            set => this.SetValue(WatermarkTextProperty, value);
        }

        public Style WatermarkStyle
        {
            get => (Style) this.GetValue(WatermarkStyleProperty);
            set => this.SetValue(WatermarkStyleProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Focus hooks apply to any UIElement content. The type checks that follow add
            // value-change hooks, so content of other types gets only the focus behavior.
            if (this.Content is UIElement element)
            {
                element.GotFocus += this.ChildGotFocus;
                element.LostFocus += this.ChildLostFocus;
            }

            if (this.Content is TextBox textBox)
            {
                textBox.TextChanged += this.ChildTextChanged;
                textBox.Loaded += this.ChildLoaded;
            }

            if (this.Content is PasswordBox passwordBox)
            {
                passwordBox.PasswordChanged += this.ChildChanged;
                passwordBox.Loaded += this.ChildLoaded;
            }

            // KeyUp is watched along with SelectionChanged because typing into an editable combo
            // box changes its text without changing the selection.
            if (this.Content is ComboBox combobox)
            {
                combobox.KeyUp += this.ChildChanged;
                combobox.SelectionChanged += this.ChildChanged;
                combobox.Loaded += this.ChildLoaded;
            }

            // Sets the initial state as soon as the template is applied, before the child has
            // loaded.
            this.UpdateState(true);
        }

        private void ChildLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            this.UpdateState(true);
        }

        private void ChildChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            this.UpdateState(true);
        }

        private void ChildTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            this.UpdateState(true);
        }

        private void ChildLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            this.UpdateState(true);
        }

        private void ChildGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            this.UpdateState(false);
        }

        /// <summary>
        /// The flag is an upper bound: false forces the hidden state, and true shows the watermark
        /// only if the child's value checks also find it empty. For example, a text box holding
        /// "ab" stays hidden even after it loses focus.
        /// </summary>
        private void UpdateState(bool showWatermark)
        {
            var visible = showWatermark;

            if (this.Content is TextBox textBox)
            {
                visible = visible && string.IsNullOrEmpty(textBox.Text);
            }

            if (this.Content is PasswordBox passwordBox)
            {
                visible = visible && string.IsNullOrEmpty(passwordBox.Password);
            }

            if (this.Content is ComboBox comboBox)
            {
                // A combo box counts as empty only with no selected item and no typed text, and a
                // null Text counts as no text.
                visible = visible && comboBox.SelectedIndex == -1 && comboBox.Text?.Any() != true;
            }

            if (visible)
            {
                VisualStateManager.GoToState(this, "WatermarkVisible", true);
            }
            else
            {
                // Showing the watermark uses the state's transitions, while hiding it switches at
                // once.
                VisualStateManager.GoToState(this, "WatermarkHidden", false);
            }
        }
    }
}
