using System.ComponentModel.Composition;

using Ascom.Unite.Presentation.Common.Attributes;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;

namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    /// <summary>Interaction logic for Site.xaml</summary>
    [ViewExport("Site")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class Site
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Site"/> class.
        /// </summary>
        public Site()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Holds the reference to the view model.
        /// </summary>
        [Import]
        public SiteViewModel ViewModel
        {
            // MEF sets this import; the assignment makes the view model the DataContext that all
            // bindings use.
            get { return DataContext as SiteViewModel; }
            set { DataContext = value; }
        }
    }
}
