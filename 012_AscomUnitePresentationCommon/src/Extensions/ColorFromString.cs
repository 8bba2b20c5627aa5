using System.Windows.Media;

namespace Ascom.Unite.Presentation.Common.Extensions;

public static class ColorFromString
{
    /// <summary>
    /// Reads a colour written as hexadecimal AARRGGBB (or RRGGBB), with or without a leading '#'.
    /// </summary>
    public static Color ToColor(string value)
    {
        return (Color)ColorConverter.ConvertFromString("#" + value.TrimStart('#'));
    }
}
