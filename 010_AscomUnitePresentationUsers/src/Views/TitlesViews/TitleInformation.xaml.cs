namespace Ascom.Unite.Presentation.Users.Views.TitlesViews
{
    using System.Windows.Controls;

    /// <summary>
    /// The title information.
    /// </summary>
    public partial class TitleInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TitleInformation"/> class.
        /// </summary>
        public TitleInformation()
        {
            // This control sets no DataContext of its own, so it uses the one inherited from its
            // parent view.
            this.InitializeComponent();
        }
    }
}
