/*
 * Read-only id and name pair for the organization highlight filter. Location nodes compare Id with
 * their organization's and ignore ids of zero or less.
 */
namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate
{
    public class OrganizationFilterViewModel
    {
        public OrganizationFilterViewModel(int id, string organizationName)
        {
            Id = id;
            Name = organizationName;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }

    }
}
