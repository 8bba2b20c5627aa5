/*
 * Empty WPF user control exported as the view named "None" and created once as a shared MEF part;
 * its code-behind only loads the XAML layout through InitializeComponent.
 */
using System.ComponentModel.Composition;
using Ascom.Unite.Core.Helpers;
using Ascom.Unite.Infrastructure.Attributes;
using Ascom.Unite.Presentation.Common.WPF;
using Ascom.Unite.Presentation.Common.WPF.Authorization;
using Ascom.Unite.Presentation.SystemSetup.ViewModels;
using Prism.Regions;
using System.Windows.Controls;


namespace Ascom.Unite.Presentation.SystemSetup.Views
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewExport("None")]
    public partial class None : UserControl
    {
        public None()
        {
            InitializeComponent();
        }
    }
}
