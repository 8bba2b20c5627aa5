using Ascom.Unite.Presentation.Users.Converters;

namespace Ascom.Unite.Presentation.Users.Views.UserDetailViews
{
    using System.Windows.Controls;

    /// <summary>
    /// The user identity.
    /// </summary>
    public partial class UserInformation
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserInformation"/> class.
        /// </summary>
        public UserInformation()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks whether at least one of the name input fields within this control has focus.
        /// </summary>
        /// <returns>bool</returns>
        private bool InputFieldHasFocus()
        {
            // Every name field is checked, so the result is true if any one of the four holds
            // focus.
            return TextFirstname.IsFocused() ||
                   textLastname.IsFocused() ||
                   textMiddlename.IsFocused() ||
                   textInitials.IsFocused();
        }

        #endregion
    }
}
