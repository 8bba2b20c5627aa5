using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// This control does not automatically put a timer on the Filter property.
    /// It is up to the View Model bound to this control to filter the command
    /// based on its own implementation and criteria.
    /// This control accepts a filter command, and all it does is invoke the
    /// command with the appropriate Text value. Views can this control with
    /// DataTemplates and the DataContext will be the TextBox.
    /// </summary>
    [TemplatePart(Name = "ClearButton", Type = typeof(Button))]
    [TemplatePart(Name = "HourGlass", Type = typeof(FrameworkElement))]
    public class FilterTextBox : TextBox
    {
        /// <summary>
        /// Provide an ICommand to pass the filter string to.
        /// </summary>
        public static readonly DependencyProperty FilterCommandProperty = DependencyProperty.Register(nameof(FilterCommand), typeof(ICommand), typeof(FilterTextBox), new PropertyMetadata(default(ICommand)));

        /// <summary>
        /// Provide a Watermark for the TextBox. This isn't done with a TextBlock
        /// because you might decide later on you want to use Markup Text or some
        /// other feature of the TextBox.
        /// </summary>
        public static readonly DependencyProperty WatermarkTextProperty = DependencyProperty.Register(nameof(WatermarkText), typeof(string), typeof(FilterTextBox), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Provide a custom or modified style for your watermark. You could increase
        /// the font size, etc.
        /// </summary>
        public static readonly DependencyProperty WatermarkStyleProperty = DependencyProperty.Register("WatermarkStyle", typeof(Style), typeof(FilterTextBox));

        private Button clearButton;
        private FrameworkElement hourGlassElement;

        static FilterTextBox()
        {
            // Without this override the control would keep TextBox's default style and never
            // receive the template that contains ClearButton and HourGlass.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FilterTextBox), new FrameworkPropertyMetadata(typeof(FilterTextBox)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterTextBox"/> class.
        /// </summary>
        public FilterTextBox()
        {
            // Every text change, whether typed, cleared by Escape or the clear button, or set by
            // binding, runs the filter command through this handler.
            TextChanged += DoTextChanged;
        }

        /// <summary>
        /// Gets or sets the filter command.
        /// </summary>
        /// <value>
        /// The filter command.
        /// </value>
        public ICommand FilterCommand
        {
            get { return (ICommand)GetValue(FilterCommandProperty); }
            set { SetValue(FilterCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the watermark text.
        /// </summary>
        /// <value>
        /// The watermark text.
        /// </value>
        public string WatermarkText
        {
            get { return (string)GetValue(WatermarkTextProperty); }
            set { SetValue(WatermarkTextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the watermark style.
        /// </summary>
        /// <value>
        /// The watermark style.
        /// </value>
        public Style WatermarkStyle
        {
            get { return (Style)GetValue(WatermarkStyleProperty); }
            set { SetValue(WatermarkStyleProperty, value); }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            clearButton = GetTemplateChild("ClearButton") as Button;

            // Both template parts are optional; a template without them still works, and the
            // related visibility updates are skipped.
            if (clearButton != null)
            {
                // If the template is applied again, this subscribes the handler on the new button;
                // the old button keeps its subscription.
                clearButton.Click += ClearButtonClick;
            }

            hourGlassElement = GetTemplateChild("HourGlass") as FrameworkElement;
            // Brings watermark, clear button and hourglass in line with any text present before
            // the template was applied.
            UpdateStates();
        }

        /// <summary>
        /// Clears the filter.
        /// </summary>
        public void ClearFilter()
        {
            Text = string.Empty;
            // Setting Text to empty already raises TextChanged, which calls Filter if the text was
            // not empty before, so the command can run twice.
            Filter();
        }

        /// <summary>
        /// Called before the <see cref="E:System.Windows.UIElement.KeyDown" /> event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Only a plain Escape clears the text; Escape with Ctrl, Shift or Alt is left to other
            // handlers.
            if (e.Key == Key.Escape && Keyboard.Modifiers == 0)
            {
                Text = string.Empty;
            }
        }

        private void ClearButtonClick(object sender, RoutedEventArgs e)
        {
            Text = string.Empty;
        }

        private void DoTextChanged(object sender, TextChangedEventArgs e)
        {
            Filter();
        }

        private void Filter()
        {
            // The command is skipped when it is unset or CanExecute refuses the current text, but
            // the visual states are still updated below.
            if (FilterCommand != null && FilterCommand.CanExecute(Text))
            {
                FilterCommand.Execute(this.Text);
            }

            UpdateStates();
        }

        private void UpdateStates()
        {
            bool hasText = !string.IsNullOrEmpty(Text);

            if (hasText)
            {
                // Hiding the watermark is instant, while showing it uses transitions, so it fades
                // in only when the text becomes empty.
                VisualStateManager.GoToState(this, "WatermarkHidden", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "WatermarkVisible", true);
            }

            if (clearButton != null)
            {
                clearButton.Visibility = hasText ? Visibility.Visible : Visibility.Collapsed;
            }

            if (hourGlassElement != null)
            {
                hourGlassElement.Visibility = hasText ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
