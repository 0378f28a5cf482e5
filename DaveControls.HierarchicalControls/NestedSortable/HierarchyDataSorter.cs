using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using DaveControls.HierarchicalControls.Data;

namespace DaveControls.HierarchicalControls.NestedSortable
{
    /// <summary>
    /// Rearranges a hierarchical data source in place to the hierarchy that a nested sortable list posts back.
    /// The serialized string holds one listId[path]=parentPath pair for every item, in the items' new document order,
    /// URL-encoded and joined by '&amp;': path is the item's path as it was bound before the drag, and parentPath the
    /// path of its new parent, empty for the top level (for example "list%5B3%5D=&amp;list%5B2%2F1%5D=2%2F0").
    /// </summary>
    public class HierarchyDataSorter
    {
        private HierarchyDataItemBase _root;
        private string _listId;
        private string _serializedItems;

        public HierarchyDataSorter(HierarchyDataItemBase root, string listId, string serializedItems)
        {
            _root = root;
            _listId = listId;
            _serializedItems = serializedItems;
        }

        public void ReOrderHierarchyData()
        {
            if (string.IsNullOrEmpty(_serializedItems))
            {
                return;
            }

            // Find every item and its new parent by the paths they had before anything moves
            List<HierarchyDataItemBase> items = new List<HierarchyDataItemBase>();
            List<HierarchyDataItemBase> parents = new List<HierarchyDataItemBase>();
            // Keys and values come back decoded, so "list%5B2%2F1%5D" becomes "list[2/1]".
            NameValueCollection pairs = HttpUtility.ParseQueryString(_serializedItems);
            // Keys are enumerated in the order they first appear, which is the posted document
            // order.
            foreach (string key in pairs)
            {
                if (key.StartsWith(_listId + "["))
                {
                    string parentPath = pairs[key];
                    // For example "list[2/1]" becomes "2/1", a path in the tree as it was before
                    // this call.
                    items.Add(_root.GetItem(key.Substring(_listId.Length + 1).TrimEnd(']')));
                    parents.Add(parentPath.Length == 0 ? _root : _root.GetItem(parentPath));
                }
            }

            // All lookups are done before anything is cleared. An item whose key is not posted is
            // never added back, so it drops out of the tree.
            _root.Items.Clear();
            foreach (HierarchyDataItemBase item in items)
            {
                item.Items.Clear();
            }
            for (int i = 0; i < items.Count; i++)
            {
                // Children are appended in posted order, so each parent's list ends up in the new
                // order.
                parents[i].Items.Add(items[i]);
            }
        }
    }
}
