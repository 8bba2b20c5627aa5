/*
 * Grid of event elements that, in the designer only, binds two sample elements, then loads its
 * XAML and passes the named EventElementsControl to UIHelpers.GenerateStripedGridBackground; that
 * field exists only after InitializeComponent, so the order matters.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.ViewModels;
using Ascom.Unite.CriticalAlarm.Presentation.Configuration.Views;

namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls
{
	public partial class EventElementsDataGrid : UserControl
	{
		public EventElementsDataGrid()
		{
			// Checks design mode on a new DependencyObject rather than on this control.
			if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
			{
				DataContext = new EventElementsViewModel(new IntegrationsViewModel())
				{
					EventElements = new ObservableCollection<Models.EventElementGuiModel>
						{
							new Models.EventElementGuiModel { Name = "First Item", Description = "First Description"},
							new Models.EventElementGuiModel { Name = "Second Item", Description = "Second Description"}
						}
				};
			}

			InitializeComponent();

			UIHelpers.GenerateStripedGridBackground(EventElementsControl);
		}
	}
}
