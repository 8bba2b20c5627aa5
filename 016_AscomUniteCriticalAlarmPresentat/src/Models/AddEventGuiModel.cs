namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Models
{
    /// <summary>
    /// Add event gui model.
    /// </summary>
    public class AddEventGuiModel : EventGuiModel
    {
        /// <summary>
        /// Adds no state; only the type sets it apart from EventGuiModel.
        /// </summary>
        public AddEventGuiModel()
        {
        }
    }
}
