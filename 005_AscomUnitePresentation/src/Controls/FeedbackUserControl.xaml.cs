/*
 * Shows one feedback state at a time: a FeedbackType value picks which one of eight named XAML
 * icons is visible (or none), along with the text foreground and the content background brush.
 * Changes to FeedbackType go through OnFeedbackTypeChanged to UpdateVisualState. Changes to
 * FeedbackContent go through OnFeedbackContentChanged to UpdateVisualStateContent, which only
 * shows or collapses the content background. The constructor records the content control's
 * starting foreground so that every state other than Information can put it back, and it starts
 * the control in the Hidden state.
 */
using Ascom.Unite.Presentation.Controls.Models;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for FeedbackUserControl.xaml
    /// </summary>
    public partial class FeedbackUserControl : UserControl
    {
        /// <summary>
        /// The feedback type property
        /// </summary>
        public static readonly DependencyProperty FeedbackTypeProperty = DependencyProperty.Register(nameof(FeedbackType), typeof(FeedbackType), typeof(FeedbackUserControl), new PropertyMetadata(OnFeedbackTypeChanged));

        /// <summary>
        /// Accepts any object, and only its null-ness affects this class. The metadata gives no
        /// default, so the value starts as null, but no callback runs for that default, so
        /// contentBackground keeps its XAML visibility until a value is set.
        /// </summary>
        public static readonly DependencyProperty FeedbackContentProperty = DependencyProperty.Register(nameof(FeedbackContent), typeof(object), typeof(FeedbackUserControl), new PropertyMetadata(OnFeedbackContentChanged));

        /// <summary>
        /// The icon width property
        /// </summary>
        public static readonly DependencyProperty IconWidthProperty = DependencyProperty.Register(nameof(IconWidth), typeof(double), typeof(FeedbackUserControl), new PropertyMetadata(20.0));

        /// <summary>
        /// The content padding property
        /// </summary>
        public static readonly DependencyProperty ContentPaddingProperty = DependencyProperty.Register(nameof(ContentPadding), typeof(Thickness), typeof(FeedbackUserControl));
        
        /// <summary>
        /// The brush created here is replaced in the constructor by the content control's own
        /// foreground. Every state except Information writes this brush back, which undoes the
        /// foreground that Information sets.
        /// </summary>
        private readonly Brush originalTextBrush = new SolidColorBrush();

        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackUserControl"/> class.
        /// </summary>
        public FeedbackUserControl()
        {
            // This must run before the following lines, because contentControl, TheGrid and the
            // icon fields are only assigned once the XAML has been loaded.
            InitializeComponent();

            // ContentPaddingProperty is registered without a default, so without this line the
            // padding would be a zero Thickness.
            this.ContentPadding = new Thickness(2);
            // Captured after InitializeComponent so that it holds the foreground the XAML gives
            // the content control, before any state changes it.
            this.originalTextBrush = this.contentControl.Foreground;
            // WPF calls OnFeedbackTypeChanged only when the value actually changes, so a
            // FeedbackType left at its default never reaches UpdateVisualState. Applying Hidden
            // directly gives a known starting state.
            this.UpdateVisualState(FeedbackType.Hidden);
        }

        public object FeedbackContent
        {
            get { return this.GetValue(FeedbackContentProperty); }
            set { this.SetValue(FeedbackContentProperty, value); }
        }
        /// <summary>
        /// Gets or sets the type of the feedback.
        /// </summary>
        /// <value>
        /// The type of the feedback.
        /// </value>
        public FeedbackType FeedbackType
        {
            get { return (FeedbackType)this.GetValue(FeedbackTypeProperty); }
            set { this.SetValue(FeedbackTypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the icon width.
        /// </summary>
        /// <value>
        /// The width of the icon.
        /// </value>
        public double IconWidth
        {
            get { return (double)GetValue(IconWidthProperty); }
            set { SetValue(IconWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the content padding.
        /// </summary>
        /// <value>
        /// The content padding.
        /// </value>
        public Thickness ContentPadding
        {
            get { return (Thickness)this.GetValue(ContentPaddingProperty); }
            set { this.SetValue(ContentPaddingProperty, value); }
        }

        /// <summary>
        /// Runs as the PropertyMetadata callback for FeedbackContent. The type check skips any
        /// other DependencyObject, and the new value is forwarded unchanged.
        /// </summary>
        private static void OnFeedbackContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FeedbackUserControl feedback)
            {
                feedback.UpdateVisualStateContent(e.NewValue);
            }
        }

        private static void OnFeedbackTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FeedbackUserControl feedback)
            {
                // Unboxes the new value. Each change, including one to Hidden, rebuilds the whole
                // visual state.
                feedback.UpdateVisualState((FeedbackType)e.NewValue);
            }
        }

        /// <summary>
        /// The parameter holds the content, not a FeedbackType, and only whether it is null
        /// matters. For example, an empty string is not null, so the background is shown; setting
        /// FeedbackContent back to null collapses it.
        /// </summary>
        private void UpdateVisualStateContent(object type)
        {
            if (type == null)
            {
                this.contentBackground.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.contentBackground.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Each call first makes TheGrid visible, so leaving Hidden restores the grid. Every branch
        /// other than Hidden sets all eight icons, so at most one is visible, and then sets the
        /// foreground and a newly created background brush.
        /// </summary>
        private void UpdateVisualState(FeedbackType type)
        {
            this.TheGrid.Visibility = Visibility.Visible;
            switch (type)
            {
                case FeedbackType.Hidden:
                    // Hidden keeps the grid's layout space, unlike Collapsed. It returns before
                    // touching the icons or brushes, so switching back to the earlier type shows
                    // the same icon and colors again.
                    this.TheGrid.Visibility = Visibility.Hidden;
                    return;
                case FeedbackType.None:
                    // None hides every icon, restores the captured foreground and makes the
                    // background transparent, clearing whatever the previous state set.
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    this.contentControl.Foreground = this.originalTextBrush;
                    this.contentBackground.Background = new SolidColorBrush(Colors.Transparent);
                    return;

                case FeedbackType.Pending:
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    // Pending differs from None only in showing pendingIconSmall.
                    this.pendingIconSmall.Visibility = Visibility.Visible;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    this.contentControl.Foreground = this.originalTextBrush;
                    this.contentBackground.Background = new SolidColorBrush(Colors.Transparent); ;
                    return;

                case FeedbackType.Error:
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Visible;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    this.contentControl.Foreground = this.originalTextBrush;
                    // FromArgb takes alpha first. An alpha of 153 out of 255 makes this error
                    // background about 60% opaque, so what lies behind it shows through.
                    this.contentBackground.Background = new SolidColorBrush(Color.FromArgb(153, 204, 48, 39));
                    return;

                case FeedbackType.Information:
                    this.informationIcon.Visibility = Visibility.Visible;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    // Information is the only state that replaces the text foreground. It is also
                    // the only colored state that keeps the background transparent.
                    this.contentControl.Foreground = new SolidColorBrush(Color.FromArgb(255, 112, 28, 89));
                    this.contentBackground.Background = new SolidColorBrush(Colors.Transparent);
                    return;

                case FeedbackType.Warning:
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.warningIcon.Visibility = Visibility.Visible;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    this.contentControl.Foreground = this.originalTextBrush;
                    // An alpha of 204 out of 255 makes the warning background about 80% opaque.
                    this.contentBackground.Background = new SolidColorBrush(Color.FromArgb(204, 215, 171, 72));
                    return;

                case FeedbackType.InformationWarning:
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    // InformationWarning has its own icon, infoWarningIcon, and keeps
                    // informationIcon hidden. Its text and background look the same as None.
                    this.infoWarningIcon.Visibility = Visibility.Visible;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    this.contentControl.Foreground = this.originalTextBrush;
                    this.contentBackground.Background = new SolidColorBrush(Colors.Transparent);
                    return;
                case FeedbackType.Success:
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Visible;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    this.contentControl.Foreground = this.originalTextBrush;
                    // An alpha of 255 makes the success background fully opaque, unlike the error
                    // and warning backgrounds.
                    this.contentBackground.Background = new SolidColorBrush(Color.FromArgb(255, 124, 178, 112));
                    return;
                case FeedbackType.Ok:
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    // Ok shows okIcon with a transparent background, so only the icon tells it
                    // apart from None.
                    this.okIcon.Visibility = Visibility.Visible;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    this.contentControl.Foreground = this.originalTextBrush;
                    this.contentBackground.Background = new SolidColorBrush(Colors.Transparent);
                    return;
                case FeedbackType.Obs:
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    // Obs shows obsIcon with the original foreground and a transparent background.
                    this.obsIcon.Visibility = Visibility.Visible;
                    this.contentControl.Foreground = this.originalTextBrush;
                    this.contentBackground.Background = new SolidColorBrush(Colors.Transparent);
                    return;
                // Any value not matched above, such as an integer cast to FeedbackType, ends up
                // looking the same as None.
                default:
                    this.informationIcon.Visibility = Visibility.Hidden;
                    this.errorIcon.Visibility = Visibility.Hidden;
                    this.warningIcon.Visibility = Visibility.Hidden;
                    this.pendingIconSmall.Visibility = Visibility.Hidden;
                    this.successIcon.Visibility = Visibility.Hidden;
                    this.okIcon.Visibility = Visibility.Hidden;
                    this.infoWarningIcon.Visibility = Visibility.Hidden;
                    this.obsIcon.Visibility = Visibility.Hidden;
                    this.contentControl.Foreground = this.originalTextBrush;
                    this.contentBackground.Background = new SolidColorBrush(Colors.Transparent);
                    return;
            }
        }
    }
}
