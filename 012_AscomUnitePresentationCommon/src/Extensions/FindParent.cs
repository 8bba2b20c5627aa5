/*
 * Walks up from an element's parent and returns the first ancestor assignable to T, subclasses
 * included. The walk stops at the root or at any parent that is not a FrameworkElement, and then
 * returns default(T).
 */
using System.Windows;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Common.Extensions;

public static class FindParent
{
    public static T FindParentOfType<T>(this FrameworkElement element)
    {
        var depObj = VisualTreeHelper.GetParent(element) as FrameworkElement;

        do
        {
            if (depObj is T variable)
            {
                return variable;
            }

            if (depObj != null)
            {
                depObj = VisualTreeHelper.GetParent(depObj) as FrameworkElement;
            }
        } while (depObj != null);

        return default(T);
    }
}
