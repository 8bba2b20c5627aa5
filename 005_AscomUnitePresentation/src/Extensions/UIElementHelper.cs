/*
 * Searches the visual tree depth-first for a descendant of type T.
 */
using System.Windows;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Extensions
{
    public static class UIElementHelper
    {
        /// <summary>
        /// With a non-empty childName, only a FrameworkElement of type T with that Name matches.
        /// With an empty or null name, the first T found is returned. A T whose name does not match
        /// is skipped without searching its children, because recursion happens only into non-T
        /// children. A null parent, or no match, returns null.
        /// </summary>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : DependencyObject
        {
            // Confirm parent is valid.
            if (parent == null) return null;

            var foundChild = default(T);

            var childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                if (!(child is T childType))
                {
                    foundChild = FindChild<T>(child, childName);

                    if (foundChild != null)
                        break;
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;

                    // If the child's name is set for search
                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        // if the child's name is of the request name
                        foundChild = (T) child;
                        break;
                    }
                }
                else
                {
                    foundChild = (T) child;
                    break;
                }
            }

            return foundChild;
        }
    }
}
