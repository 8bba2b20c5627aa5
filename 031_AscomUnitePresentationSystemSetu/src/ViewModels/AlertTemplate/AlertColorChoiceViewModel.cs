/*
 * Wraps one facade alert color as a selectable choice whose display text is read from the
 * localization resources. Equality and hashing use only the color, so two separately created
 * instances for the same color compare equal and hash alike.
 */
using System;
using System.Reflection;
using System.Resources;

using Ascom.Unite.Presentation.Facades.Extensions;
using Ascom.Unite.Presentation.Facades.Models;
using Ascom.Unite.Presentation.SystemSetup.Converters;

namespace Ascom.Unite.Presentation.SystemSetup.ViewModels.AlertTemplate;

public class AlertColorChoiceViewModel : ChoiceBaseViewModel, IEquatable<AlertColorChoiceViewModel>
{
    private readonly ResourceManager resourceManager = new("Ascom.Unite.Presentation.SystemSetup.Resources.LocalizationResource", Assembly.GetExecutingAssembly());

    public AlertColorChoiceViewModel(AlertColorEnum alertColor)
    {
        this.AlertColor = alertColor;
        _ = new AlertColorConverter();
    }

    public AlertColorEnum AlertColor { get; set; }

    public override string Text
    {
        // The key is built from the enum member name, so Red reads the entry AlertColorEnum_Red;
        // renaming a member needs a matching resource key.
        get => this.resourceManager.GetStringSafe($"AlertColorEnum_{this.AlertColor}");
    }

    public bool Equals(AlertColorChoiceViewModel other)
    {
        return other is not null && this.AlertColor == other.AlertColor;
    }

    public override bool Equals(object obj)
    {
        return obj is AlertColorChoiceViewModel other && this.AlertColor == other.AlertColor;
    }

    public override int GetHashCode()
    {
        return this.AlertColor.GetHashCode();
    }
}
