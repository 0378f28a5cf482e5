using System;
using System.Collections;
using System.Collections.Generic;

namespace DaveControls.HierarchicalControls.Data
{
    /// <summary>
    /// The base of an item in a hierarchical data source. The root item is never shown: its children are the top level.
    /// An item's path is its place below the root, the zero-based indexes joined by '/' (for example "2/0")
    /// </summary>
    [Serializable]
    public abstract class HierarchyDataItemBase : IEnumerable
    {
        private List<HierarchyDataItemBase> _items = new List<HierarchyDataItemBase>();
        /// <summary>
        /// Internal so that HierarchyDataSorter can rearrange children in place. Outside the
        /// assembly, children can only be added.
        /// </summary>
        internal List<HierarchyDataItemBase> Items
        {
            get { return _items; }
        }

        public void Add(HierarchyDataItemBase item)
        {
            _items.Add(item);
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public HierarchyDataItemBase this[int index]
        {
            get { return _items[index]; }
        }

        public bool HasChildren
        {
            get { return _items.Count > 0; }
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Returns the item at the given path below this item, or null where no item stands there
        /// </summary>
        public HierarchyDataItemBase GetItem(string path)
        {
            HierarchyDataItemBase item = this;
            // An empty path splits into one empty part, which fails to parse, so "" returns null
            // rather than this item.
            foreach (string part in path.Split('/'))
            {
                int index;
                // A part that is not a whole number, is negative or is past the last child ends
                // the walk, as in "1/x" or "1/-1".
                if (!int.TryParse(part, out index) || index < 0 || index >= item.Count)
                {
                    return null;
                }
                item = item[index];
            }
            return item;
        }
    }
}
