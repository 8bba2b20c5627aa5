/*
 * Location operations a location-in-use value names; None is 0, the default, and the rest count up
 * in declared order, so inserting a member renumbers those after it.
 */
namespace Ascom.Unite.Presentation.Facades.Models
{
    public enum LocationInUseOperationModel
    {
        None,
        LocationDelete,
        LocationMove,
        LocationAddToOrganization,
        LocationRemoveFromOrganization,
        LocationClearFromOrganizations,
        LocationClearAndAddToOrganizations
    }
}
