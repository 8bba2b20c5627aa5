using System.Windows.Controls;

namespace Ascom.Unite.Assign.ApplicationParts.Main
{
	/// <summary>
	/// Interaction logic for BlankView.xaml
	/// </summary>
	public partial class BlankView : UserControl
	{
		/// <summary>
		/// Holds no content of its own; the XAML is only an empty grid.
		/// </summary>
		public BlankView()
		{
			InitializeComponent();
		}
	}
}
