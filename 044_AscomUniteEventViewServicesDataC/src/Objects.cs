namespace Ascom.Unite.EventView.Services.DataContracts
{
}
