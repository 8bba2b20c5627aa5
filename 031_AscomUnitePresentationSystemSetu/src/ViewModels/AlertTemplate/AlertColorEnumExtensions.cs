/*
 * Maps alert colors between the facade model enum and the service data contract enum by member
 * name, with the facade's NotSet standing for a null contract color.
 */
using System;

using Ascom.Unite.Services.Commands.DataContracts;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate;

internal static class AlertColorEnumExtensions
{
    public static AlertColorEnum? Convert(this Facades.Models.AlertColorEnum color)
    {
        // NotSet becomes null here, before parsing, so it never goes through the name lookup.
        if (color is Facades.Models.AlertColorEnum.NotSet)
        {
            return null;
        }

        if (Enum.TryParse(color.ToString(), out AlertColorEnum parsedColor))
        {
            return parsedColor;
        }

        // Any member whose name has no counterpart in the target enum ends here, so both enums
        // must keep matching names.
        throw new NotSupportedException($"The supplied color '{color}' is not supported by this converter.");
    }

    public static Facades.Models.AlertColorEnum Convert(this AlertColorEnum? color)
    {
        if (color is null)
        {
            return Facades.Models.AlertColorEnum.NotSet;
        }

        if (Enum.TryParse(color.Value.ToString(), out Facades.Models.AlertColorEnum parsedColor))
        {
            return parsedColor;
        }

        throw new NotSupportedException($"The supplied color '{color}' is not supported by this converter.");
    }
}
