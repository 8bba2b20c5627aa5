/*
 * Fills the embedded help control from an assembly name and file path, with its chrome hidden and
 * a fixed icon image.
 */
using System.Windows;

namespace Ascom.Unite.Assign.ApplicationParts.HelpWindow
{
    public partial class HelpWindow : Window
    {
        public HelpWindow(string assemblyName, string filePath)
        {
            this.InitializeComponent();
            helpControl.HideCrome();
            helpControl.Populate(
                assemblyName,
                filePath,
                assemblyName,
                "Resources/Assign.ico_256x256.png");
        }
    }
}
