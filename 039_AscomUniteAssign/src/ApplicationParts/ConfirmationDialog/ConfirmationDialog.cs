/*
 * Modal confirmation window with a message, a question, an icon chosen by feedback kind, and up to
 * three buttons. The constructor fills in the text and labels, falls back to localized Ok and
 * Cancel labels when none are given, and shows the decline button only when a decline label is
 * passed. The accept and decline handlers store the clicked button's text in SelectedButton, close
 * with a true dialog result and log the choice to the shell history. Closing the window logs a
 * navigation entry. Once the window loads, the buttons are given one common width.
 */
using Ascom.Unite.Assign.Common;
using Ascom.Unite.Assign.Controls;
using Ascom.Unite.UtilityLibrary.Extensions;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Ascom.Unite.Assign.ApplicationParts.ConfirmationDialog
{
    /// <summary>
    /// Interaction logic for ConfirmationDialog.xaml
    /// </summary>
    public partial class ConfirmationDialog : Window
    {
        public ConfirmationDialog(string title, string message, string question, FeedbackKind kind = FeedbackKind.Warning, string acceptLabel = null, string cancelLabel = null, string declineLabel = null, double? width = null, double? height = null)
        {
            this.InitializeComponent();

            // A null or empty label falls back to the localized default text.
            if (acceptLabel.IsNullOrEmpty())
            {
                acceptLabel = LocalizedResources.Strings.Common_Dialog_Label_Ok;
            }

            if (cancelLabel.IsNullOrEmpty())
            {
                cancelLabel = LocalizedResources.Strings.Common_Dialog_Label_Cancel;
            }

            // In the designer none of these values are applied, so the content defined in the XAML
            // stays.
            if (!ViewModelBase.InDesignModeStatic)
            {
                this.Title = title;
                this.UpdateIcon(kind);
                this.messageContainer.Text = message;
                this.questionContainer.Text = question;

                this.acceptButton.Content = acceptLabel;
                this.cancelButton.Content = cancelLabel;
                // The decline button is made visible here only when a decline label is given.
                if (!declineLabel.IsNullOrEmpty())
                {
                    this.declineButton.Content = declineLabel;
                    this.declineButton.Visibility = System.Windows.Visibility.Visible;
                }

                if (width != null)
                {
                    this.Width = width.Value;
                }

                if (height != null)
                {
                    this.Height = height.Value;
                }
            }
        }

        public string SelectedButton { get; private set; }

        private void UpdateIcon(FeedbackKind kind)
        {
            // Exactly one icon is shown for Error, Warning and Success, while Information hides
            // all three.
            switch (kind)
            {
                case FeedbackKind.Error:
                    this.errorIcon.Visibility = System.Windows.Visibility.Visible;
                    this.warningIcon.Visibility = System.Windows.Visibility.Collapsed;
                    this.successIcon.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case FeedbackKind.Warning:
                    this.errorIcon.Visibility = System.Windows.Visibility.Collapsed;
                    this.warningIcon.Visibility = System.Windows.Visibility.Visible;
                    this.successIcon.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case FeedbackKind.Information:
                    this.errorIcon.Visibility = System.Windows.Visibility.Collapsed;
                    this.warningIcon.Visibility = System.Windows.Visibility.Collapsed;
                    this.successIcon.Visibility = System.Windows.Visibility.Collapsed;
                    break;
                case FeedbackKind.Success:
                    this.errorIcon.Visibility = System.Windows.Visibility.Collapsed;
                    this.warningIcon.Visibility = System.Windows.Visibility.Collapsed;
                    this.successIcon.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }

        #region Dialog logic

        private void AcceptButton_Click(object sender, RoutedEventArgs e)
        {
            // Accept and decline both set DialogResult to true, so callers tell them apart by
            // SelectedButton, which holds the clicked button's label text.
            this.SelectedButton = this.acceptButton.Content as string;
            this.DialogResult = true;

            ServiceLocator.ShellViewModel.History.AddAction("ConfirmationDialog", this.acceptButton.Content.ToString(), this.Title, this.messageContainer.Text, this.questionContainer.Text);
        }

        private void DeclineButton_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedButton = this.declineButton.Content as string;
            this.DialogResult = true;

            ServiceLocator.ShellViewModel.History.AddAction("ConfirmationDialog", this.declineButton.Content.ToString(), this.Title, this.messageContainer.Text, this.questionContainer.Text);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.messageContainer.InvalidateArrange();
            // Gives all three buttons the width of the widest one, rounded up. For example, widths
            // 74.3, 80.2 and 61 all become 81.
            this.acceptButton.Width = this.declineButton.Width = this.cancelButton.Width = Math.Ceiling(Math.Max(this.acceptButton.ActualWidth, Math.Max(this.declineButton.ActualWidth, this.cancelButton.ActualWidth)));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Runs on every close, whichever button was used or if none was.
            ServiceLocator.ShellViewModel.History.AddNavigation("Close ConfirmationDialog");
        }

        #endregion
    }
}
