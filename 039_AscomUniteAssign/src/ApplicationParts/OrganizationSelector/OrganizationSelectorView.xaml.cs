/*
 * Code-behind for the organization selector dialog. It hands the shared services to its view
 * model. When the control loads, it makes the selector's selection match the model's selected unit
 * and gives both dialog buttons the same width.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;

using Ascom.Unite.Assign.Common;
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Assign.ApplicationParts.OrganizationSelector
{
	public partial class OrganizationSelectorView
	{
		public OrganizationSelectorView()
		{
            InitializeComponent();
            Model.Initialize(ServiceLocator.ShellViewModel, ServiceLocator.UniteFacade);
		}

        public OrganizationSelectorViewModel Model => (OrganizationSelectorViewModel) Resources["ViewModel"];

	    private void UserControl_Loaded(object sender, RoutedEventArgs e)
	    {
	        unitSelector.Focus();

	        // All() is true for an empty collection, so an empty selection is also filled with the
	        // model's unit.
	        if (Model.SelectedUnit != null && unitSelector.SelectedOrganizations.All(o => o.Id != Model.SelectedUnit.Id))
	        {
	            unitSelector.SelectedOrganizations.Clear();
				// Replaces the whole selection with a single entry that copies only the unit's Id
				// and Name.
				unitSelector.SelectedOrganizations.Add(new OrganizationModel() { Id = Model.SelectedUnit.Id, Name = Model.SelectedUnit.Name });
	        }

	        // Equalize button width on dialog panel
	        OkButton.Width = CancelButton.Width = Math.Ceiling(Math.Max(OkButton.ActualWidth, CancelButton.ActualWidth));
	    }
	}
}
