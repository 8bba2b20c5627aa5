/*
 * A help article that expands and collapses when clicked. Each left-button release on the control
 * flips Expanded. The Expanded setter then starts the ArticleExpanded or ArticleUnExpanded
 * storyboard and copies the value into the registered dependency property. Title writes both the
 * dependency property and the txtTitle text block. HelpBox returns the richTextBox panel declared
 * in the markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Ascom.Unite.Presentation.Common.Controls
{
    public partial class HelpArticleControl
    {
        public static readonly DependencyProperty ExpandedProperty =
            DependencyProperty.Register(nameof(Expanded), typeof(bool), typeof(HelpArticleControl), new PropertyMetadata(false, ExpandedChanged));

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(HelpArticleControl), new PropertyMetadata(string.Empty, TitleChanged));

        public static readonly DependencyProperty HelpBoxProperty =
            DependencyProperty.Register(nameof(HelpBox), typeof(StackPanel), typeof(HelpArticleControl), new PropertyMetadata(null, HelpBoxChanged));

        private bool expanded;

        public HelpArticleControl()
        {
            InitializeComponent();
            // Marking the event handled stops the routed MouseLeftButtonUp from bubbling further
            // up the element tree after the toggle.
            MouseLeftButtonUp += (_, args) =>
            {
                args.Handled = true;
                Expanded = !Expanded;
            };
        }

        public bool Expanded
        {
            get
            {
                return expanded;
            }

            // The getter reads the field, not the dependency property. ExpandedChanged is empty,
            // so a value written straight to ExpandedProperty changes neither this field nor the
            // animation.
            set
            {
                expanded = value;

                if (expanded)
                {
                    // TryFindResource searches this control and its ancestors. The storyboard must
                    // exist there, or the result is null and Begin throws.
                    Storyboard storyboard = (Storyboard)TryFindResource("ArticleExpanded");
                    storyboard.Begin();
                }
                else
                {
                    Storyboard storyboard = (Storyboard)TryFindResource("ArticleUnExpanded");
                    storyboard.Begin();
                }

                SetValue(ExpandedProperty, expanded);
            }
        }

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }

            set
            {
                SetValue(TitleProperty, value);
                txtTitle.Text = value;
            }
        }

        public StackPanel HelpBox
        {
            get
            {
                return richTextBox;
            }
        }

        private static void ExpandedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void TitleChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        private static void HelpBoxChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
