/*
 * Returns a panel collection's final element; an empty collection gives index -1, which the
 * indexer rejects by throwing.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ascom.Unite.Presentation.Common.Extensions;

public static class UIElementCollectionExtensions
{
    public static UIElement Last(this UIElementCollection collection)
    {
        return collection[collection.Count - 1];
    }
}
