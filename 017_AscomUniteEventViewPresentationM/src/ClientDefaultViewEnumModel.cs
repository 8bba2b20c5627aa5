/*
 * Numbers the views a client may open by default, 0 through 4.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum ClientDefaultViewEnumModel
    {
        ListView = 0,

        BedView = 1,

        PatientView = 2,

        TaskView = 3,

        GreaseboardView = 4,
    }
}
