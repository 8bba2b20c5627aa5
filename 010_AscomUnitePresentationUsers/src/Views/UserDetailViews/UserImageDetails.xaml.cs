/*
 * Code-behind for a WPF control that lets the user pick a PNG or JPEG image and pass it to the
 * user-details view model for upload. The click handler opens a file dialog that starts in the
 * folder remembered from the last pick. It stops with a message if the auto-lock control reports a
 * lock. Otherwise it has the view model check the file size and uploads only if that check passes.
 */
namespace Ascom.Unite.Presentation.Users.Views.UserDetailViews
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;

    using Ascom.Unite.Presentation.Controls;
    using ViewModels;

    /// <summary>
    /// Interaction logic for UserImageDetails.xaml
    /// </summary>
    public partial class UserImageDetails
    {
        /// <summary>
        /// Folder of the last chosen file; null until the first pick, so the first dialog opens in
        /// its default location.
        /// </summary>
        string initialDirectory;

        public UserImageDetails()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Title = "Select image to upload";

            if (!String.IsNullOrEmpty(initialDirectory))
            {
                dlg.InitialDirectory = initialDirectory;
            }

            dlg.Filter = "Image files (*.png;*.jpg;*.jpeg)|*.png;*.jpg;*.jpeg";

            bool? result = dlg.ShowDialog();

            // ShowDialog returns a nullable bool; only true (user confirmed) proceeds, while false
            // or null does nothing.
            if (result.HasValue && result.Value)
            {
                // Checked after the dialog closes, so a lock that took effect while the dialog was
                // open still stops the upload.
                if (AutoLockControl.IsLocked)
                {
                    AutoLockControl.ShowOperationAbortedMessageBox();
                    return;
                }

                try
                {
                    if (dlg.CheckPathExists)
                    {
                        initialDirectory = new FileInfo(dlg.FileName).DirectoryName;
                    }
                }
                catch (System.Security.SecurityException)
                {   //this exception can be throw from CheckPathExists property. We don't want to do anything with this exception.
                }

                var vm = DataContext as UserDetailsViewModel;
                if (vm != null)
                {
                    var imageFile = new FileInfo(dlg.FileName);
                    // FileInfo.Length is in bytes, and the upload runs only when the view model
                    // accepts that size.
                    if (vm.ValidateImageFileSize(imageFile.Length))
                    {
                        vm.UploadImage(imageFile);
                    }
                }
            }
        }
    }
}
