using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// This class implements a WPF SearchTextBox control.  See the theme
    /// definitions for this control (SearchTextBox.thm) and you will find
    /// the parts that this class interacts with)
    /// </summary>
    [TemplatePart(Name = "SearchButton", Type = typeof(Button))]
    [TemplatePart(Name = "ClearButton", Type = typeof(Button))]
    public class SearchTextBox : TextBox
    {
        /// <summary>
        /// Identifies the SearchCommand dependency property.
        /// </summary>
        public static readonly DependencyProperty SearchCommandProperty =
           DependencyProperty.Register("SearchCommand", typeof(ICommand), typeof(SearchTextBox), new PropertyMetadata(null));

        /// <summary>
        /// Identifies the UseClearButton dependency property.
        /// </summary>
        public static readonly DependencyProperty UseClearButtonProperty =
           DependencyProperty.Register("UseClearButton", typeof(bool), typeof(SearchTextBox), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the WatermarkText dependency property.
        /// </summary>
        public static readonly DependencyProperty WatermarkTextProperty =
           DependencyProperty.Register("WatermarkText", typeof(string), typeof(SearchTextBox), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Identifies the WatermarkStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty WatermarkStyleProperty = DependencyProperty.Register(
              "WatermarkStyle",
              typeof(Style),
              typeof(SearchTextBox),
              new PropertyMetadata(null));

        /// <summary>
        /// These are null until the template is applied, and stay null if it lacks these parts.
        /// </summary>
        private Button searchButton;
        private Button clearButton;

        static SearchTextBox()
        {
            // The static override makes the theme style keyed by SearchTextBox provide the
            // template with SearchButton and ClearButton.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchTextBox), new FrameworkPropertyMetadata(typeof(SearchTextBox)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTextBox"/> class.
        /// </summary>
        public SearchTextBox()
        {
            // Subscribed in the constructor, so text set before the template exists still updates
            // the visual state. clearButton is null at that point and is skipped.
            this.TextChanged += this.DoTextChanged;
            this.GotFocus += this.OnGotFocus;
        }

        /// <summary>
        /// When the control gets focus and is not empty, select the text by default.
        /// </summary>
        /// <param name="sender">
        /// the sender.
        /// </param>
        /// <param name="e">
        /// the event args.
        /// </param>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus is routed, so OriginalSource identifies the TextBox that actually got
            // focus. Selecting the existing query lets typing replace it.
            if (e.OriginalSource is TextBox textBox && textBox.Text != string.Empty)
            {
                textBox.SelectAll();
            }
        }

        #region Properties

        /// <summary>
        /// Gets or sets the SearchCommand property.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                return (ICommand)this.GetValue(SearchCommandProperty);
            }

            set
            {
                this.SetValue(SearchCommandProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the UseClearButton property.
        /// </summary>
        public bool UseClearButton
        {
            get
            {
                return (bool)this.GetValue(UseClearButtonProperty);
            }

            set
            {
                this.SetValue(UseClearButtonProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the WatermarkText property.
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
        /// Gets or sets the WatermarkStyle property.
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

            this.searchButton = this.GetTemplateChild("SearchButton") as Button;
            if (this.searchButton != null)
            {
                this.searchButton.Click += this.SearchButtonClick;
            }

            this.clearButton = this.GetTemplateChild("ClearButton") as Button;
            if (this.clearButton != null)
            {
                // The clear button always starts collapsed. DoTextChanged shows it once there is
                // text.
                this.clearButton.Visibility = Visibility.Collapsed;

                // Click is wired only if UseClearButton is true when the template is applied.
                // Setting it later shows the button but does not wire the click.
                if (this.UseClearButton)
                {
                    this.clearButton.Click += this.ClearButtonClick;
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The base TextBox handles the key first.
            base.OnKeyDown(e);

            // Only a bare Enter searches. Enter with Shift, Ctrl or Alt does not.
            if (e.Key == Key.Return && Keyboard.Modifiers == ModifierKeys.None)
            {
                this.FireSearchCommand();
            }

            if (e.Key == Key.Escape && Keyboard.Modifiers == ModifierKeys.None)
            {
                // Clearing raises TextChanged, which shows the watermark and hides the clear
                // button.
                this.Text = string.Empty;
            }
        }

        /// <summary>
        /// Catches when the underlying text box control has text changed.
        /// This updates the watermark state and the visibility of the clear button.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void DoTextChanged(object sender, TextChangedEventArgs e)
        {
            var hasText = !string.IsNullOrEmpty(this.Text);
            if (hasText)
            {
                // Hiding the watermark is instant so it never overlaps typed text. Showing it uses
                // the transition.
                VisualStateManager.GoToState(this, "WatermarkHidden", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "WatermarkVisible", true);
            }

            if (this.UseClearButton && this.clearButton != null)
            {
                this.clearButton.Visibility = hasText ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Fires when the Search Button in the top right corner is clicked.
        /// this will just execute the search command (same as pressing enter)
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            this.FireSearchCommand();
            // Focus returns to the box after a button click so the user can keep typing.
            this.Focus();
        }

        /// <summary>
        /// Fires the find command.
        /// </summary>
        private void FireSearchCommand()
        {
            // The current text is the parameter for both CanExecute and Execute. Nothing runs when
            // there is no command or it cannot execute.
            if (this.SearchCommand != null && this.SearchCommand.CanExecute(this.Text))
            {
                this.SearchCommand.Execute(this.Text);
            }
        }

        /// <summary>
        /// Fires when the Clear Button (x) is clicked.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void ClearButtonClick(object sender, RoutedEventArgs e)
        {
            // This has the same effect as Escape. Focus is restored after the click.
            this.Text = string.Empty;
            this.Focus();
        }
    }
}
