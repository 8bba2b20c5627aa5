// Namespace named by a using-line in Models/TelligenceStaffConsoleUiModel.cs; no type of it is used in this part.
namespace Ascom.Unite.EventView.Presentation.Module.Facades
{
}
