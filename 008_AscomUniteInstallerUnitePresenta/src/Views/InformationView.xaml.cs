/*
 * Code-behind for the information page. Setting ViewModel also loads the model's license document
 * into the viewer.
 */
using Ascom.Unite.Installer.Unite.Presentation.Client.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Installer.Unite.Presentation.Client.Views
{
    public partial class InformationView : UserControl
    {
        public InformationView()
        {
            InitializeComponent();
        }

        public InformationViewModel ViewModel
        {
            get { return DataContext as InformationViewModel; }
            set {
                DataContext = value;
                // Loads the license as RTF into the viewer's current selection each time the model
                // is set.
                licenseViewer.Selection.Load(value.LicenseDocument, DataFormats.Rtf);
            }
        }
    }
}
