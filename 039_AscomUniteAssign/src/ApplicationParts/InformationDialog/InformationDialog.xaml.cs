/*
 * Shows a window with a title, a message and icons chosen by FeedbackKind, plus a single button
 * that accepts the dialog. Both constructors configure controls only outside design mode; the
 * style-aware one switches between the original layout and an enhanced one with an in-window
 * heading. Clicking the button and closing the window each write a history entry.
 */
using System.Windows;
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.Assign.LocalizedResources;

namespace Ascom.Unite.Assign.ApplicationParts.InformationDialog
{
    public partial class InformationDialog : Window
    {
        /// <summary>
        /// Original keeps the given title in the window caption with an OK button; Enhanced puts
        /// the application name in the caption, shows the title as a heading and labels the button
        /// Close.
        /// </summary>
        public enum DialogStyle
        {
            Original,
            Enhanced
        }

        public InformationDialog(string title, string message, FeedbackKind kind = FeedbackKind.Warning, double? width = null, double? height = null)
        {
            this.InitializeComponent();
            
            if (!ViewModelBase.InDesignModeStatic)
            {
                Title = title;
                // The in-window heading is never shown in this layout, so the title appears only
                // in the caption.
                newTitle.Visibility = Visibility.Collapsed;
                UpdateIcon(kind);
                messageContainer.Text = message;
                okButton.Content = Strings.Common_Dialog_Label_Ok;

                if (width.HasValue)
                {
                    Width = width.Value;
                }

                if (height.HasValue)
                {
                    Height = height.Value;
                }
            }
        }

        public InformationDialog(DialogStyle style, string title, string message, FeedbackKind kind = FeedbackKind.Warning, double? width = null, double? height = null)
        {
            this.InitializeComponent();

            if (!ViewModelBase.InDesignModeStatic)
            {
                Title = (style == DialogStyle.Original) ? title : Strings.ApplicationName;
                // The text is set for both styles, but the heading is visible only in Enhanced.
                newTitle.Text = title;
                newTitle.Visibility = style == DialogStyle.Enhanced ? Visibility.Visible : Visibility.Collapsed;
                UpdateIcon(kind);
                messageContainer.Text = message;
                okButton.Content = (style == DialogStyle.Original) ? Strings.Common_Dialog_Label_Ok : Strings.Common_Dialog_Label_Close;

                if (width.HasValue)
                {
                    Width = width.Value;
                }

                if (height.HasValue)
                {
                    Height = height.Value;
                }
            }
        }

        /// <summary>
        /// Information hides all three icons, so the dialog shows text only; a kind outside these
        /// four cases leaves the icons as the XAML declared them.
        /// </summary>
        private void UpdateIcon(FeedbackKind kind)
        {
            switch (kind)
            {
                case FeedbackKind.Error:
                    errorIcon.Visibility = Visibility.Visible;
                    warningIcon.Visibility = Visibility.Collapsed;
                    successIcon.Visibility = Visibility.Collapsed;
                    break;
                case FeedbackKind.Warning:
                    errorIcon.Visibility = Visibility.Collapsed;
                    warningIcon.Visibility = Visibility.Visible;
                    successIcon.Visibility = Visibility.Collapsed;
                    break;
                case FeedbackKind.Information:
                    errorIcon.Visibility = Visibility.Collapsed;
                    warningIcon.Visibility = Visibility.Collapsed;
                    successIcon.Visibility = Visibility.Collapsed;
                    break;
                case FeedbackKind.Success:
                    errorIcon.Visibility = Visibility.Collapsed;
                    warningIcon.Visibility = Visibility.Collapsed;
                    successIcon.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog, so Window_Closed will
            // also log a navigation entry after this action entry.
            DialogResult = true;
            ServiceLocator.ShellViewModel.History.AddAction("InformationDialog", okButton.Content.ToString(), Title, messageContainer.Text);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            messageContainer.InvalidateArrange();
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            ServiceLocator.ShellViewModel.History.AddNavigation("Close InformationDialog");
        }
    }
}
