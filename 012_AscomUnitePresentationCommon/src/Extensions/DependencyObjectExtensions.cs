/*
 * Visual-tree navigation helpers built on VisualTreeHelper: walking up through parents, testing an
 * element's position among its siblings, and listing direct children or every descendant.
 * Ancestors and Children are lazy iterators, so the tree is read only as the caller enumerates,
 * while Descendants collects the whole subtree into a list at once.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Ascom.Unite.Presentation.Common.Extensions;

public static class DependencyObjectExtensions
{
    public static IEnumerable<DependencyObject> Ancestors(this DependencyObject child)
    {
        var current = VisualTreeHelper.GetParent(child);
        while (current != null)
        {
            yield return current;
            current = VisualTreeHelper.GetParent(current);
        }
    }

    /// <summary>
    /// The type test is exact, so a parent whose type is a subclass of T is skipped. The walk
    /// recurses upward and yields null once the root is passed.
    /// </summary>
    public static DependencyObject FirstAncestor<T>(this DependencyObject element)
    {
        var parent = VisualTreeHelper.GetParent(element);
        if (parent is null)
        {
            return null;
        }

        if (parent.GetType() != typeof(T))
        {
            return parent.FirstAncestor<T>();
        }

        return parent;
    }

    /// <summary>
    /// n is 1-based: n = 1 compares the element with child index 0 of its parent. An n below 1, no
    /// parent, or fewer than n siblings all give false.
    /// </summary>
    public static bool IsNthChild(this DependencyObject element, int n)
    {
        if (n < 1)
        {
            return false;
        }

        var parent = VisualTreeHelper.GetParent(element);
        if (parent is null)
        {
            return false;
        }

        if (VisualTreeHelper.GetChildrenCount(parent) < n)
        {
            return false;
        }

        var nthChild = VisualTreeHelper.GetChild(parent, n - 1);
        return element == nthChild;
    }

    public static IEnumerable<DependencyObject> Children(this DependencyObject parent)
    {
        for (int i = 0, m = VisualTreeHelper.GetChildrenCount(parent); i < m; i++)
        {
            yield return VisualTreeHelper.GetChild(parent, i);
        }
    }

    public static IEnumerable<DependencyObject> Descendants(this DependencyObject parent)
    {
        List<DependencyObject> list = new();
        Descendants(parent, list);
        return list;
    }

    /// <summary>
    /// Depth-first pre-order: each child is added before its own subtree, so A with children B
    /// (holding C) and D lists B, C, D.
    /// </summary>
    private static void Descendants(this DependencyObject parent, ICollection<DependencyObject> list)
    {
        for (int i = 0, m = VisualTreeHelper.GetChildrenCount(parent); i < m; i++)
        {
            list.Add(VisualTreeHelper.GetChild(parent, i));
            Descendants(VisualTreeHelper.GetChild(parent, i), list);
        }
    }
}
