/*
 * Displays a message bar whose background brush and single visible icon follow Kind, and which
 * shows either a plain text block or custom content. Every visual change runs from a dependency
 * property callback, so values from bindings and styles apply as well as direct assignments. The
 * text block is visible only while FeedbackContent is null. A shared helper recomputes this after
 * Kind, Text or FeedbackContent changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Ascom.Unite.Assign.Controls
{
    /// <summary>
    ///     Interaction logic for Feedback.xaml
    /// </summary>
    public partial class Feedback : UserControl
    {
        public Feedback()
        {
            this.InitializeComponent();
        }

        #region FeedbackType

        public FeedbackKind Kind
        {
            get => (FeedbackKind) this.GetValue(KindProperty);
            set => this.SetValue(KindProperty, value);
        }

        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(
                nameof(Kind),
                typeof(FeedbackKind),
                typeof(Feedback),
                new PropertyMetadata(
                    FeedbackKind.Information,
                    OnKindChanged));

        /// <summary>
        /// Each case sets the matching brush and makes exactly one of the four icons visible while
        /// collapsing the rest. A value outside these four cases leaves the brush and icons as they
        /// were.
        /// </summary>
        private static void OnKindChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Feedback me)
            {
                switch ((FeedbackKind) e.NewValue)
                {
                    case FeedbackKind.Error:
                        // FindResource throws when the key is not found along the resource lookup
                        // chain, so each of the four brush keys must be defined where this control
                        // can reach it.
                        me.Background = (Brush) me.FindResource("FeedbackErrorBrush");
                        me.errorIcon.Visibility = Visibility.Visible;
                        me.warningIcon.Visibility = Visibility.Collapsed;
                        me.successIcon.Visibility = Visibility.Collapsed;
                        me.infoIcon.Visibility = Visibility.Collapsed;
                        break;
                    case FeedbackKind.Warning:
                        me.Background = (Brush) me.FindResource("FeedbackWarningBrush");
                        me.errorIcon.Visibility = Visibility.Collapsed;
                        me.warningIcon.Visibility = Visibility.Visible;
                        me.successIcon.Visibility = Visibility.Collapsed;
                        me.infoIcon.Visibility = Visibility.Collapsed;
                        break;
                    case FeedbackKind.Information:
                        me.Background = (Brush) me.FindResource("FeedbackInformationBrush");
                        me.errorIcon.Visibility = Visibility.Collapsed;
                        me.warningIcon.Visibility = Visibility.Collapsed;
                        me.successIcon.Visibility = Visibility.Collapsed;
                        me.infoIcon.Visibility = Visibility.Visible;
                        break;
                    case FeedbackKind.Success:
                        me.Background = (Brush) me.FindResource("FeedbackSuccessBrush");
                        me.errorIcon.Visibility = Visibility.Collapsed;
                        me.warningIcon.Visibility = Visibility.Collapsed;
                        me.successIcon.Visibility = Visibility.Visible;
                        me.infoIcon.Visibility = Visibility.Collapsed;
                        break;
                }

                FixTextBlockVisability(me);
            }
        }

        /// <summary>
        /// Null content shows the plain text block. Any other value, including an empty string,
        /// collapses the text block.
        /// </summary>
        private static void FixTextBlockVisability(Feedback me)
        {
            if (me.FeedbackContent == null)
            {
                me.FeedbackTextBlock.Visibility = Visibility.Visible;
                return;
            }

            me.FeedbackTextBlock.Visibility = Visibility.Collapsed;
        }

        #endregion
        
        #region IconSize

        /// <summary>
        /// Defaults to 20, and there is no change callback, so nothing in this class reacts when
        /// the size changes.
        /// </summary>
        public double IconSize
        {
            get => (double) this.GetValue(IconSizeProperty);
            set => this.SetValue(IconSizeProperty, value);
        }

        public static readonly DependencyProperty IconSizeProperty =
            DependencyProperty.Register(
                nameof(IconSize),
                typeof(double),
                typeof(Feedback),
                new PropertyMetadata(
                    20d));

        #endregion

        #region Text

        public string Text
        {
            get => (string) this.GetValue(TextProperty);
            set
            {
                // Bindings and styles set the value without going through this setter. The
                // registered callback, not this call, keeps the text block state right in those
                // cases.
                this.SetValue(TextProperty, value);
                FixTextBlockVisability(this);
            }
        }

        /// <summary>
        /// The placeholder default stays visible until a caller supplies its own text.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(Feedback),
                new PropertyMetadata(
                    "Change me!",
                    TextOrContentChanged));

        private static void TextOrContentChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            if (dependencyObject is Feedback me)
            {
                FixTextBlockVisability(me);
            }
        }

        #endregion

        #region FeedbackContent

        public object FeedbackContent
        {
            get => this.GetValue(FeedbackContentProperty);
            set
            {
                this.SetValue(FeedbackContentProperty, value);
                FixTextBlockVisability(this);
            }
        }

        /// <summary>
        /// Only a callback is given, so the default is null and the text block starts out visible.
        /// </summary>
        public static readonly DependencyProperty FeedbackContentProperty =
            DependencyProperty.Register(
                nameof(FeedbackContent),
                typeof(object),
                typeof(Feedback),
                new PropertyMetadata(
                    TextOrContentChanged));

        #endregion
    }
}
