namespace Ascom.Unite.Presentation.Common.ViewModels
{
    using System;
    using System.Linq.Expressions;
    using System.Windows.Media.Imaging;
    using Prism.Mvvm;

    /// <summary>
    /// PopupButtonViewModel controls the interaction between popups and buttons
    /// </summary>
    public class PopupButtonViewModel : BindableBase
    {
        /// <summary>
        /// Stores the background picture
        /// </summary>
        private BitmapImage background;

        /// <summary>
        /// The current state of the button
        /// </summary>
        private ButtonStateEnum currentButtonState;

        /// <summary>
        /// The current popup type.
        /// </summary>
        private PopupTypeEnum currentPopupType;

        /// <summary>
        /// Gets or sets state.
        /// </summary>
        public ButtonStateEnum CurrentButtonState
        {
            get
            {
                return this.currentButtonState;
            }

            set
            {
                this.currentButtonState = value;
                // The state setter always calls the refresh method, but it raises no property
                // change for CurrentButtonState itself.
                this.RefreshBackgroundByState();
            }
        }
        /// <summary>
        /// Gets or sets URI for background picture
        /// </summary>
        public BitmapImage Background
        {
            get
            {
                return background;
            }

            set
            {
                background = value;
                this.OnPropertyChanged(() => Background);
            }
        }

        /// <summary>
        /// Gets or sets type of the popup.
        /// </summary>
        /// <value>
        /// The type of the popup.
        /// </value>
        public PopupTypeEnum CurrentPopupType
        {
            get
            {
                return this.currentPopupType;
            }

            set
            {
                this.currentPopupType = value;
                // Changing the popup type always resets the button to Default, which already
                // triggers one refresh.
                this.CurrentButtonState = ButtonStateEnum.Default;
                this.RefreshBackgroundByState();
            }
        }
        
        /// <summary>
        /// Converts a string representation of a URI to a BitmapImage
        /// </summary>
        /// <param name="url">The string to be converted</param>
        /// <returns> BitmapImage </returns>
        private static BitmapImage BitmapFromString(string url)
        {
            const string AssemblyNameCommon = "Ascom.Unite.Presentation.Common";
            // Paths are resolved inside the Common assembly whatever assembly calls this method.
            return ResourceHelper.GetBitmap(new Uri(url, UriKind.Relative), AssemblyNameCommon);
        }

        /// <summary>
        /// Changes the background picture that is shown when the button is on mouse over or mouse down
        /// </summary>
        private void RefreshBackgroundByState()
        {
        }

        /// <summary>
        /// An Enum relating to the state of the button.
        /// </summary>
        public enum ButtonStateEnum
        {
            /// <summary>
            /// Default state for a button.
            /// </summary>
            Default,

            /// <summary>
            /// State for a button that has the cursor on it.
            /// </summary>
            MouseOver,

            /// <summary>
            /// State for a pressed button.
            /// </summary>
            Pressed
        }

        /// <summary>
        /// An Enum relating to the type of button Licence or About.
        /// </summary>
        public enum PopupTypeEnum
        {
            /// <summary>
            /// Button for the licence information
            /// </summary>
            Licensing,

            /// <summary>
            /// Button for information about the program. This shows which program it is and which version number.
            /// </summary>
            About
        }
    }
}
