namespace Ascom.Unite.Presentation.Users.Views.TitlesViews
{
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using Ascom.Unite.Presentation.Users.ViewModels;

    /// <summary>
    /// The title details.
    /// </summary>
    [ViewExport("TitleDetails")]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class TitleDetails : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TitleDetails"/> class.
        /// </summary>
        public TitleDetails()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the <see cref="ViewModel"/>. ViewModel for the title details.
        /// </summary>
        [Import]
        public TitleDetailsViewModel ViewModel
        {
            get
            {
                return this.DataContext as TitleDetailsViewModel;
            }

            set
            {
                // The view is NonShared, so each TitleDetails gets its own import and DataContext.
                // A different DataContext type makes the getter return null.
                this.DataContext = value;
            }
        }
    }
}
