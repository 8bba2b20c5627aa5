using System.Windows;
using System.Windows.Controls;
using Ascom.Unite.Presentation.Controls.OrganizationTreeView;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// The watermark control that has a watermark text.
    /// this gets set into the content area.  when the control's value is empty,
    /// the watermark is displayed, otherwise its hidden.
    /// </summary>
    public class Watermark : ContentControl
    {
        /// <summary>
        /// Identifies the <see cref="WatermarkText"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty WatermarkTextProperty =
           DependencyProperty.Register("WatermarkText", typeof(string), typeof(Watermark), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the WatermarkStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty WatermarkStyleProperty = DependencyProperty.Register(
              "WatermarkStyle",
              typeof(Style),
              typeof(Watermark),
              new PropertyMetadata(null));

        static Watermark()
        {
            // The static override makes the theme style keyed by Watermark supply the template
            // holding the WatermarkVisible and WatermarkHidden states.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Watermark), new FrameworkPropertyMetadata(typeof(Watermark)));
        }

        #region Properties

        /// <summary>
        /// Gets or sets the WatermarkText.
        /// </summary>
        public string WatermarkText
        {
            get
            {
                return (string)this.GetValue(WatermarkTextProperty);
            }

            set
            {
                this.SetValue(WatermarkTextProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the style for the watermark control.
        /// </summary>
        public Style WatermarkStyle
        {
            get
            {
                return (Style)this.GetValue(WatermarkStyleProperty);
            }

            set
            {
                this.SetValue(WatermarkStyleProperty, value);
            }
        }

        #endregion

        /// <inheritdoc/>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers attach to whatever Content is when the template is applied. Content
            // assigned afterwards gets none until the template is applied again.
            if (this.Content is UIElement uiElement)
            {
                uiElement.GotFocus += this.ChildGotFocus;
                uiElement.LostFocus += this.ChildLostFocus;
            }

            // These type checks are not exclusive. Content matching several types gets every
            // matching subscription.
            if (this.Content is TextBox textBox)
            {
                textBox.TextChanged += this.ChildTextChanged;
                // Loaded recomputes the state once the child's value is in place, since it may be
                // set after the template is applied.
                textBox.Loaded += this.ChildLoaded;
            }

            if (this.Content is ComboBox comboBox)
            {
                comboBox.SelectionChanged += this.ChildSelectionChanged;
                comboBox.Loaded += this.ChildLoaded;
            }

            if (this.Content is PasswordBox passwordBox)
            {
                passwordBox.PasswordChanged += this.ChildPasswordChanged;
                passwordBox.Loaded += this.ChildLoaded;
            }

            if (this.Content is OrganizationComboBoxTreeView organizationComboBoxTreeView)
            {
                organizationComboBoxTreeView.SelectionChanged += this.ChildSelectionChanged;
                organizationComboBoxTreeView.Loaded += this.ChildLoaded;
            }

            // This sets the initial state from the current content.
            this.UpdateState(true);
        }

        /// <summary>
        /// Children the loaded.
        /// Loaded trigger for internal controls on the watermark control, this will
        /// update the state of whether the watermark should display or not.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="routedEventArgs">
        /// The routed event args.
        /// </param>
        private void ChildLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            this.UpdateState(true);
        }

        /// <summary>
        /// Children the selection changed.
        /// SelectionChanged event for internal controls on the watermark control, this will
        /// update the state of whether the watermark should display or not.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void ChildSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.UpdateState(true);
        }

        /// <summary>
        /// Children the password changed.
        /// Password changed event for internal controls on the watermark control, this will
        /// update the state of whether the watermark should display or not.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="routedEventArgs">
        /// The e.
        /// </param>
        private void ChildPasswordChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            this.UpdateState(true);
        }

        /// <summary>
        /// Children the text changed.
        /// TextChanged event for internal controls on the watermark control, this will
        /// update the state of whether the watermark should display or not.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="textChangedEventArgs">
        /// The superfluous event args.
        /// </param>
        private void ChildTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            this.UpdateState(true);
        }

        /// <summary>
        /// Children the lost focus.
        /// Lost focus event for internal controls on the watermark control, this will
        /// update the state of whether the watermark should display or not.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="routedEventArgs">
        /// The routed event args.
        /// </param>
        private void ChildLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            this.UpdateState(true);
        }

        /// <summary>
        /// Children the got focus.
        /// GotFocus event for internal controls on the watermark control, this will
        /// update the state of whether the watermark should display or not.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="routedEventArgs">
        /// The routed event args.
        /// </param>
        private void ChildGotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            this.UpdateState(true);
        }

        /// <summary>
        /// Updates the state of the watermark.
        /// </summary>
        /// <param name="showWatermark">
        /// Whether or not the watermark is to be shown.
        /// This is overridden if the content of the watermark is a supported control,
        /// in which case the watermark is shown only when that control has no value.
        /// </param>
        private void UpdateState(bool showWatermark)
        {
            // The parameter decides the result only for content of none of the types below. Every
            // caller passes true, so such content always shows the watermark. Focus never changes
            // the outcome for the listed types.
            var watermarkVisible = showWatermark;

            // TextBox only...
            if (this.Content is TextBox textBox)
            {
                // Null and empty text both count as empty.
                watermarkVisible = string.IsNullOrEmpty(textBox.Text);
            }

            if (this.Content is PasswordBox passwordBox)
            {
                watermarkVisible = string.IsNullOrEmpty(passwordBox.Password);
            }

            if (this.Content is ComboBox box)
            {
                // SelectedIndex -1 means nothing is selected.
                watermarkVisible = box.SelectedIndex == -1;
            }

            if (this.Content is OrganizationComboBoxTreeView organizationComboBoxTreeView)
            {
                // An empty selection collection counts as no value.
                watermarkVisible = organizationComboBoxTreeView.SelectedOrganizations.Count == 0;
            }

            if (watermarkVisible)
            {
                VisualStateManager.GoToState(this, "WatermarkVisible", true);
            }
            else
            {
                // Hiding is instant and showing animates, matching SearchTextBox.
                VisualStateManager.GoToState(this, "WatermarkHidden", false);
            }
        }
    }
}
