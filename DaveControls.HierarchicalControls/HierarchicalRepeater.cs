using System;
using System.Collections.Generic;
using System.Web.UI;
using DaveControls.HierarchicalControls.Data;

namespace DaveControls.HierarchicalControls
{
    /// <summary>
    /// Repeats its templates over a hierarchical data source: HeaderTemplate and FooterTemplate start and end each level,
    /// ItemTemplate is instantiated once for each item, and an item's children are rendered as a nested level inside
    /// the item, in its template's ChildItemsPlaceHolder (or after its template where there is none).
    /// The shape of the tree is kept in view state, so the items stand again after a postback without a new DataBind.
    /// </summary>
    [ParseChildren(true), PersistChildren(false)]
    public class HierarchicalRepeater : Control, INamingContainer
    {
        private List<HierarchicalRepeaterItem> _items = new List<HierarchicalRepeaterItem>();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate HeaderTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(HierarchicalRepeaterItem))]
        public ITemplate ItemTemplate { get; set; }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate FooterTemplate { get; set; }

        /// <summary>
        /// The root item, which is not shown: its children are the top level
        /// </summary>
        public HierarchyDataItemBase DataSource { get; set; }

        /// <summary>
        /// The items of the top level
        /// </summary>
        public List<HierarchicalRepeaterItem> Items
        {
            get
            {
                EnsureChildControls();
                return _items;
            }
        }

        public event HierarchicalRepeaterCommandEventHandler ItemCommand;

        public override void DataBind()
        {
            // Items from an earlier bind or postback must go, and their old state must not be
            // applied to the new items.
            Controls.Clear();
            ClearChildViewState();

            // The number of children of the root and of each item, in document order
            List<int> childCounts = new List<int>();
            // This is a pre-order walk: the root's count, then each child's count followed by its
            // own subtree. Root with Pie, Fruit (Apples, Pears), Crisps gives [3, 0, 2, 0, 0, 0].
            // DataSource must not be null.
            CountChildren(DataSource, childCounts);
            int[] childCountArray = childCounts.ToArray();
            ViewState["ChildCounts"] = childCountArray;

            CreateItems(childCountArray, DataSource);
            // This stops EnsureChildControls from later running CreateChildControls and building a
            // second set of items from view state.
            ChildControlsCreated = true;
            base.DataBind();
        }

        protected override void CreateChildControls()
        {
            // On a postback without DataBind the tree is rebuilt from its shape alone, so every
            // item's DataItem is null.
            int[] childCounts = (int[])ViewState["ChildCounts"];
            if (childCounts != null)
            {
                CreateItems(childCounts, null);
            }
        }

        /// <summary>
        /// Only commands wrapped by a HierarchicalRepeaterItem are handled. Returning true stops
        /// them bubbling past the repeater, and anything else goes on up.
        /// </summary>
        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            HierarchicalRepeaterCommandEventArgs commandArgs = args as HierarchicalRepeaterCommandEventArgs;
            if (commandArgs == null)
            {
                return false;
            }

            if (ItemCommand != null)
            {
                ItemCommand(this, commandArgs);
            }
            return true;
        }

        private static void CountChildren(HierarchyDataItemBase dataItem, List<int> childCounts)
        {
            childCounts.Add(dataItem.Count);
            foreach (HierarchyDataItemBase child in dataItem)
            {
                CountChildren(child, childCounts);
            }
        }

        private void CreateItems(int[] childCounts, HierarchyDataItemBase dataSource)
        {
            // A new list, so an Items list read before this bind no longer changes.
            _items = new List<HierarchicalRepeaterItem>();
            int next = 0;
            CreateLevel(this, string.Empty, dataSource, _items, childCounts, ref next);
        }

        private void CreateLevel(Control container, string pathPrefix, HierarchyDataItemBase parentData,
            List<HierarchicalRepeaterItem> items, int[] childCounts, ref int next)
        {
            // Each call consumes one entry, the child count of this level's parent. An empty level
            // gets no header or footer.
            int count = childCounts[next++];
            if (count == 0)
            {
                return;
            }

            if (HeaderTemplate != null)
            {
                HeaderTemplate.InstantiateIn(container);
            }

            for (int i = 0; i < count; i++)
            {
                string path = pathPrefix + i;
                HierarchyDataItemBase data = parentData == null ? null : parentData[i];
                // The entry after the parent's is this item's own count, because the array is in
                // CountChildren's pre-order.
                HierarchicalRepeaterItem item = new HierarchicalRepeaterItem(path, childCounts[next] > 0, data);
                // The ID is unique only within the parent item's naming container. Nested
                // UniqueIDs such as "Repeater$i2$i0" must come out the same on every postback for
                // events and posted values to find their controls.
                item.ID = "i" + i;
                container.Controls.Add(item);
                items.Add(item);
                // ItemTemplate must be set whenever any item exists.
                ItemTemplate.InstantiateIn(item);

                Control childContainer = item.FindControl("ChildItemsPlaceHolder") ?? item;
                // The recursion consumes this item's whole subtree from the array before the next
                // sibling reads its entry.
                CreateLevel(childContainer, path + "/", data, item.Items, childCounts, ref next);
            }

            if (FooterTemplate != null)
            {
                FooterTemplate.InstantiateIn(container);
            }
        }
    }
}
