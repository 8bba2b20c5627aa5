/*
 * Code-behind for the user account fields. Key-up handlers switch on the next dependent field
 * through view model flags: username enables the password box, password enables its confirmation,
 * SIP id enables the SIP password, SIP password enables its confirmation, and PIN enables its
 * confirmation. The numerical user id field accepts only digits, whether they come from typing or
 * from pasting. Focus handlers select the whole password and set the username watermark from the
 * view model.
 */
namespace Ascom.Unite.Presentation.Users.Views.UserDetailsViews
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Ascom.Unite.Presentation.Users.ViewModels;
    using System.Windows.Input;
    using System.Linq;
    using System.Windows.Markup;

    /// <summary>
    /// The user accounts.
    /// </summary>
    public partial class UserAccounts
    {
        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserAccounts"/> class.
        /// </summary>
        public UserAccounts()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// USer form data context changed.
        /// </summary>
        /// <param name="sender"> The sender.</param>
        /// <param name="e"> The <see cref="DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
        // ReSharper disable UnusedParameter.Local
        private void UserControlDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        // ReSharper restore UnusedParameter.Local
        {
        }

        private void PasswordBoxGotFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as PasswordBox;
            if (tb != null)
            {
                // Selecting everything on focus means the next keystrokes replace the existing
                // password instead of adding to it.
                tb.SelectAll();
            }
        }

        private void TextUsernameGotFocus(object sender, RoutedEventArgs e)
        {
            var viewModel = this.DataContext as UserDetailsViewModel;

            if (viewModel != null)
            {
                // The watermark text is read from the view model each time the field gets focus,
                // so it shows the view model's current value.
                WatermarkUserName.WatermarkText = viewModel.UserNameWatermarkText;
            }
        }

        private void PasswordBox_OnKeyUp(object sender, KeyEventArgs e)
        {
            var viewModel = DataContext as UserDetailsViewModel;
            if (viewModel != null)
            {
                // Tab is excluded so that moving through the fields does not enable the
                // confirmation box. Any other released key, including Shift or an arrow key, sets
                // the flag.
                if (e.Key != Key.Tab)
                {
                    viewModel.PasswordConfirmationBoxIsEnabled = true;
                }
            }
        }

        private void TextUsernameOnKeyUp(object sender, KeyEventArgs e)
        {
            var viewModel = DataContext as UserDetailsViewModel;
            if (viewModel != null)
            {
                if (e.Key != Key.Tab)
                {
                    // Once the username has been typed into, the password box is enabled.
                    viewModel.PasswordBoxIsEnabled = true;
                }
            }
        }

        private void SipIdOnKeyUp(object sender, KeyEventArgs e)
        {
            var viewModel = DataContext as UserDetailsViewModel;
            if (viewModel != null)
            {
                if (e.Key != Key.Tab)
                {
                    // Typing a SIP id enables the SIP password box.
                    viewModel.SipPasswordBoxIsEnabled = true;
                }
            }
        }
        
        private void SipPasswordBoxOnKeyUp(object sender, KeyEventArgs e)
        {
            var viewModel = DataContext as UserDetailsViewModel;
            if (viewModel != null)
            {
                if (e.Key != Key.Tab)
                {
                    // Typing a SIP password enables its confirmation box.
                    viewModel.SipPasswordConfirmationBoxIsEnabled = true;
                }
            }
        }

        private void TextNumericalUserId_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled rejects any typed text that contains a non-digit.
            e.Handled = !TextIsNumeric(e.Text);
        }

        private void TextNumericalUserId_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Space is rejected at the key stage, separately from the text-input check.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        private void TextNumericalUserId_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                var text = (String)e.DataObject.GetData(typeof(String));
                if (!TextIsNumeric(text))
                {
                    // A single non-digit character cancels the whole paste. Clipboard data that is
                    // not a string is cancelled in the else branch.
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        private bool TextIsNumeric(string input)
        {
            // Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9, and All returns
            // true for an empty string.
            return input.All(c => Char.IsDigit(c));
        }

        private void PinBox_KeyUp(object sender, KeyEventArgs e)
        {
            var viewModel = DataContext as UserDetailsViewModel;
            if (viewModel != null)
            {
                if (e.Key != Key.Tab)
                {
                    // Typing a PIN enables the PIN confirmation box.
                    viewModel.PinConfirmationBoxIsEnabled = true;
                }
            }
        }

        #endregion
    }
}
