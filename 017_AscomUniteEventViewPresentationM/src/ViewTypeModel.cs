/*
 * Numbers every view type, adding ReportView 5 beyond the client default views.
 */
namespace Ascom.Unite.EventView.Presentation.Models
{
    public enum ViewTypeModel
    {
        ListView = 0,

        BedView = 1,

        PatientView = 2,

        TaskView = 3,

        GreaseboardView = 4,

        ReportView = 5,
    }
}
