using System.Collections.Generic;

namespace Ascom.Unite.UtilityLibrary.Extensions
{
    /// <summary>
    /// Provides hierarchy extension methods to IEnumerable objects.
    /// It will recursively iterate through each child item as provided by the property function, and reduce-ing it to a single list.
    /// </summary>
    /// <example>
    /// Hierarchical extensions are useful in situations where you have a hierarchical structure of properties for which you want to perform some reduce operation.
    /// 
    /// e.g. In ASCOM one would get a flat list of a asset file owner's bus routes as follows:
    /// <code>
    /// var deviceList = user
    ///    .FlattenHierarchy(owner => owner.AssetFile.Secretary != null ? owner.AssetFile.Secretary.Boss : null)
    ///    .FlattenHierarchy(asset => asset.Devices)
    /// </code>
    /// In the above scenario, we have obtained the list of devices of the users, their secretaries and the users bosses.
    /// This would not have been possible without the Hierarchical Extensions.
    /// </example>
    public static class HierarchyExtensions
    {
        /// <summary>
        /// Recursively iterates through each child item as provided by the property function, and reduces it to a single list.
        /// </summary>
        /// <typeparam name="T">Type of objects to select.</typeparam>
        /// <param name="node">The node to work on.</param>
        /// <param name="getChildren">A function to return the list of child nodes to work on.</param>
        /// <returns>Flattened single list of the items to select.</returns>
        public static IEnumerable<T> FlattenHierarchy<T>(this T node, System.Func<T, IEnumerable<T>> getChildren)
        {
            // The node itself comes first, then each child's subtree depth-first. getChildren must
            // not return null, and a cycle never ends.
            yield return node;
            var descendants = getChildren(node);
            foreach (var child in descendants)
            {
                // Each level adds a nested iterator, so very deep hierarchies pay per-level
                // enumeration cost.
                var nestedDescendants = FlattenHierarchy(child, getChildren);
                foreach (var nested in nestedDescendants)
                {
                    yield return nested;
                }
            }
        }
    }
}
