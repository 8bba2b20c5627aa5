namespace Ascom.Unite.CriticalAlarm.Presentation.Configuration.Controls.Telligence
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Ascom.Unite.UtilityLibrary.Extensions;

    /// <summary>
    /// A node of the platform location tree shown next to the nurse-call locations.
    /// </summary>
    public class LocationTreeItem
    {
        public LocationTreeItem(object item, LocationTreeItem parent, int level)
        {
            Item = item;
            Parent = parent;
            Level = level;
        }

        public object Item { get; }

        public LocationTreeItem Parent { get; }

        public int Level { get; }

        public ObservableCollection<LocationTreeItem> Children { get; } = new ObservableCollection<LocationTreeItem>();
    }

    /// <summary>
    /// Builds the tree of <see cref="LocationTreeItem"/> from items and a function giving each item's children.
    /// </summary>
    public class LocationTreeData
    {
        public LocationTreeData(IEnumerable<object> items, Func<object, IEnumerable<object>> getChildren)
        {
            // The flat grid shows every node, each followed by its descendants.
            LocationTreeList = new ObservableCollection<LocationTreeItem>(items.Select(item => Create(item, null, 1, getChildren)).SelectMany(root => root.FlattenHierarchy(node => node.Children)));
        }

        public ObservableCollection<LocationTreeItem> LocationTreeList { get; }

        private static LocationTreeItem Create(object item, LocationTreeItem parent, int level, Func<object, IEnumerable<object>> getChildren)
        {
            var node = new LocationTreeItem(item, parent, level);
            foreach (var child in getChildren(item) ?? Enumerable.Empty<object>())
            {
                node.Children.Add(Create(child, node, level + 1, getChildren));
            }

            return node;
        }
    }
}
