/*
 * Builds the full set of alert color choices, one per listed facade color, with NotSet included as
 * an ordinary choice at the end.
 */
using System.Collections.Generic;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate;

public static class AlertColorViewModelFactory
{
    /// <summary>
    /// Each call creates new instances, but because equality is by color only, a choice kept from
    /// an earlier call still matches its entry here.
    /// </summary>
    public static IEnumerable<AlertColorChoiceViewModel> GetColors() => new List<AlertColorChoiceViewModel>()
    {
        new(Facades.Models.AlertColorEnum.Black),
        new(Facades.Models.AlertColorEnum.Red),
        new(Facades.Models.AlertColorEnum.Yellow),
        new(Facades.Models.AlertColorEnum.Green),
        new(Facades.Models.AlertColorEnum.Cyan),
        new(Facades.Models.AlertColorEnum.Blue),
        new(Facades.Models.AlertColorEnum.Magenta),
        new(Facades.Models.AlertColorEnum.White),
        new(Facades.Models.AlertColorEnum.LightBlue),
        new(Facades.Models.AlertColorEnum.LightGreen),
        new(Facades.Models.AlertColorEnum.LightYellow),
        new(Facades.Models.AlertColorEnum.LightCyan),
        new(Facades.Models.AlertColorEnum.LightMagenta),
        new(Facades.Models.AlertColorEnum.NotSet)
    };
}
