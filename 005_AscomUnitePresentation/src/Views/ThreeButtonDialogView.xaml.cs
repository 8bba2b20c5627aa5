namespace Ascom.Unite.Presentation.Views
{
	/// <summary>
	/// Interaction logic for ThreeButtonDialogView.xaml.
	/// </summary>
	/// <seealso cref="System.Windows.Controls.UserControl" />
	public partial class ThreeButtonDialogView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ThreeButtonDialogView"/> class.
		/// </summary>
		public ThreeButtonDialogView()
		{
			// This view has no code-behind logic; all of its content comes from XAML.
			this.InitializeComponent();
		}
	}
}
