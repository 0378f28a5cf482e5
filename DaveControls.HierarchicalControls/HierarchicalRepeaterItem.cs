using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DaveControls.HierarchicalControls
{
    /// <summary>
    /// The container of one item of a HierarchicalRepeater: its ItemTemplate and, nested inside it, its children's level
    /// </summary>
    public class HierarchicalRepeaterItem : Control, INamingContainer
    {
        private string _path;
        private bool _hasChildren;
        private object _dataItem;
        private List<HierarchicalRepeaterItem> _items = new List<HierarchicalRepeaterItem>();

        /// <summary>
        /// hasChildren comes from the stored shape, so it stays correct when dataItem is null after
        /// a postback.
        /// </summary>
        public HierarchicalRepeaterItem(string path, bool hasChildren, object dataItem)
        {
            _path = path;
            _hasChildren = hasChildren;
            _dataItem = dataItem;
        }

        /// <summary>
        /// This is null when the item was rebuilt from view state without a DataBind.
        /// </summary>
        public object DataItem
        {
            get { return _dataItem; }
        }

        public string Path
        {
            get { return _path; }
        }

        public bool HasChildren
        {
            get { return _hasChildren; }
        }

        public List<HierarchicalRepeaterItem> Items
        {
            get { return _items; }
        }

        protected override bool OnBubbleEvent(object source, EventArgs args)
        {
            // Wrap a command from a control in this item's template; commands of child items are already wrapped
            CommandEventArgs commandArgs = args as CommandEventArgs;
            // Returning false lets an already wrapped command from a child item keep bubbling, so
            // each command is wrapped once, by its nearest item.
            if (commandArgs == null || commandArgs is HierarchicalRepeaterCommandEventArgs)
            {
                return false;
            }

            // Returning true stops the unwrapped command from bubbling further.
            RaiseBubbleEvent(this, new HierarchicalRepeaterCommandEventArgs(commandArgs));
            return true;
        }
    }
}
