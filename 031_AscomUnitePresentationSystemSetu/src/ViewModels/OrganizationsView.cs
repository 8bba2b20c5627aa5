/*
 * Pairs an organization model with a settable selection flag so both travel together.
 */
using Ascom.Unite.Presentation.Facades.Models;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels
{
    public class OrganizationsView
    {
        public bool Selected { get; set; }

        public OrganizationModel Model { get; set; }
    }
}
