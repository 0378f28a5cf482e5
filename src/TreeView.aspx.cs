/*
 * Renders a collapsible tree of test items and carries each item's expanded or collapsed state
 * across postbacks in a hidden field. On the first request the tree is bound and its Expanded
 * flags are flattened into a string of 'e' and 'c', one character per item in depth-first order,
 * with the root left out. On a postback the tree is rebuilt with its default flags, the posted
 * string is applied to it, and it is bound again. The field's client ID is written into a script
 * variable on every request, and the click handler looks items up by path.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DaveControls.HierarchicalControls;
using DaveControls.HierarchicalControls.Data;

namespace Samples
{
    public class TreeView : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Image Image1;
        protected Image Image2;
        protected HierarchicalRepeater TreeViewHierarchicalRepeater;
        protected HiddenField ExpandCollapseStatesHiddenField;
        protected PlaceHolder NoDescriptionPlaceholder;
        protected PlaceHolder DescriptionPlaceholder;
        protected Literal ItemTextLiteral;
        protected Literal ItemDescriptionLiteral;

        /// <summary>
        /// Adds the Expanded flag, which is what the hidden-field string saves and restores.
        /// </summary>
        private class TreeViewTestData : HierarchyDataItemBase
        {
            private string _description;
            public string Description
            {
                get { return _description; }
                set { _description = value; }
            }

            private string _text;
            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            private bool _expanded;
            public bool Expanded
            {
                get { return _expanded; }
                set { _expanded = value; }
            }

            public TreeViewTestData(string text, string description, bool expanded)
            {
                _text = text;
                _description = description;
                _expanded = expanded;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every request, postbacks included, because a registered script block
            // is emitted only in the response that registers it.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "expandCollapseHiddenFieldId", string.Format("var expandCollapseHiddenFieldId = '{0}';", ExpandCollapseStatesHiddenField.ClientID), true);

            // Only the first request writes the default states; doing so on a postback would
            // discard the states posted back in the hidden field.
            if (!IsPostBack)
            {
                DataBindList();
            }
            else
            {
                ReDataBindList();
            }
        }

        /// <summary>
        /// TestDataSource returns a tree with default flags, so the posted string must be applied
        /// before binding; the field keeps its posted value for the next round trip.
        /// </summary>
        private void ReDataBindList()
        {
            // Get the test data    
            TreeViewTestData treeViewTestData = TestDataSource;

            // Now set the Expanded properties back to the way they were before the postback caused by
            // the user clicking the expand/collapse button

            // The string is the current expanded/collapsed states. The letter 'e' corresponds to expanded (true)
            // and the letter 'c' corresponds to expanded=false (a collapsed item) 
            string currentExpandCollapseStates = ExpandCollapseStatesHiddenField.Value;
            int index = 0;
            SetDataSourceExpandCollapseStates(treeViewTestData, ref index, currentExpandCollapseStates);

            TreeViewHierarchicalRepeater.DataSource = treeViewTestData;
            TreeViewHierarchicalRepeater.DataBind();
        }

        /// <summary>
        /// Visits children in index order, reads one character per item at the shared position,
        /// then descends into that item's children, which mirrors the order
        /// BuildExpandCollapseStates writes. 'e' sets Expanded true and 'c' sets it false; any
        /// other character keeps the default but still uses a position. Because index is passed by
        /// ref, nested calls advance one counter: after Pie's two children, Cake reads position 3.
        /// A string shorter than the item count throws, and extra trailing characters are ignored.
        /// </summary>
        private void SetDataSourceExpandCollapseStates(TreeViewTestData dataSource, ref int index, string currentExpandCollapseStates)
        {
            // Loop through test data
            for (int i = 0; i < dataSource.Count; i++)
            {
                TreeViewTestData item = (TreeViewTestData)dataSource[i];
                // An empty field fails here on the first item, since the tree always has children
                // under the root.
                if (index >= currentExpandCollapseStates.Length)
                {
                    throw new Exception("The ExpandCollapseState string for the treeview is too short");
                }

                char itemExpandCollapseState = currentExpandCollapseStates[index];
                if (itemExpandCollapseState == 'e')
                {
                    item.Expanded = true;
                }
                else if (itemExpandCollapseState == 'c')
                {
                    item.Expanded = false;
                }

                index++;
                if (item.HasChildren)
                {
                    SetDataSourceExpandCollapseStates(item, ref index, currentExpandCollapseStates);
                }
            }
        }

        private void DataBindList()
        {
            // Get the test data
            TreeViewHierarchicalRepeater.DataSource = TestDataSource;
            TreeViewHierarchicalRepeater.DataBind();

            // Now serialize the expanded states of the hierarchical data source ready to be posted back to the server
            // when an expand or collapse action takes place
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            BuildExpandCollapseStates(TestDataSource, sb);
            ExpandCollapseStatesHiddenField.Value = sb.ToString();
        }

        /// <summary>
        /// Appends one character per item in pre-order and skips the node passed in, so the root
        /// gets none. If children enumerate in the order they were added, the default tree gives
        /// ccccecceecccc: Pie, Steak and ale, Chicken and mushroom and Cake are c; Fruit is e;
        /// Apples and Granny Smith are c; Goldern Delicious and Pears are e; Oranges, Crisps and
        /// its two children are c.
        /// </summary>
        private void BuildExpandCollapseStates(TreeViewTestData dataSource, System.Text.StringBuilder sb)
        {
            IEnumerator e = dataSource.GetEnumerator();
            while (e.MoveNext())
            {
                TreeViewTestData item = (TreeViewTestData)e.Current;
                sb.Append(item.Expanded ? "e" : "c");
                if (item.HasChildren)
                {
                    BuildExpandCollapseStates(item, sb);
                }
            }
        }

        /// <summary>
        /// Runs after Page_Load, so on a postback the tree has already been rebound with the posted
        /// states; an unknown path leaves the panels unchanged.
        /// </summary>
        protected void TreeViewHierarchicalRepeater_ItemCommand(object sender, HierarchicalRepeaterCommandEventArgs e)
        {
            if (e.CommandName == "ClickItem")
            {
                // The command argument is the item's Path. Get the item by calling the data source's GetItem() method,
                // passing in the path
                string path = e.CommandArgument.ToString();

                // Get the item from the source
                HierarchyDataItemBase itemSource = TestDataSource.GetItem(path);
                if (itemSource != null)
                {
                    // Found the source. Get it's description                    
                    TreeViewTestData treeViewItemSource = (TreeViewTestData)itemSource;
                    ItemTextLiteral.Text = treeViewItemSource.Text;
                    ItemDescriptionLiteral.Text = treeViewItemSource.Description;
                    DescriptionPlaceholder.Visible = true;
                    NoDescriptionPlaceholder.Visible = false;
                }
            }
        }

        private TreeViewTestData _testDataSource;
        /// <summary>
        /// Builds the same items with the same default flags on each request, and the posted string
        /// depends on that fixed shape: adding or removing items changes how many characters are
        /// expected and in what order.
        /// </summary>
        private TreeViewTestData TestDataSource
        {
            get
            {
                if (_testDataSource == null)
                {
                    // return a fictitious hierarchical data source, in this case a pretend 
                    // web.sitemap file
                    _testDataSource = new TreeViewTestData("rootItem", "this is the root and will be ignored", true);
                    TreeViewTestData pieData = new TreeViewTestData("Pie", "New flavours available", false);
                    pieData.Add(new TreeViewTestData("Steak and ale", "Beef steak stewed in Westcountry Ale", false));
                    pieData.Add(new TreeViewTestData("Chicken and mushroom", "A traditional favourite pie", false));
                    _testDataSource.Add(pieData);
                    _testDataSource.Add(new TreeViewTestData("Cake", "Chocolate sponge", false));
                    TreeViewTestData fruitData = new TreeViewTestData("Fruit", "A healthy option", true);
                    TreeViewTestData appleData = new TreeViewTestData("Apples", "Different varieties available", false);
                    TreeViewTestData pearsData = new TreeViewTestData("Pears", "A juicy snack", true);
                    TreeViewTestData orangesData = new TreeViewTestData("Oranges", "High in Vitamin C", false);
                    fruitData.Add(appleData);
                    fruitData.Add(pearsData);
                    fruitData.Add(orangesData);
                    TreeViewTestData grannySmithData = new TreeViewTestData("Granny Smith", "A tangy green apple", false);
                    TreeViewTestData goldenDeliciousData = new TreeViewTestData("Goldern Delicious", "A crisp red apple", true);
                    appleData.Add(grannySmithData);
                    appleData.Add(goldenDeliciousData);
                    _testDataSource.Add(fruitData);

                    // Crisps are an unhealthy option so they're separated off from the fresh fruit
                    TreeViewTestData crispsData = new TreeViewTestData("Crisps", "Called 'chips' most places in the world, but 'crisps' in the UK", false);
                    crispsData.Add(new TreeViewTestData("Ready salted", "Perfect for a mid-morning snack", false));
                    crispsData.Add(new TreeViewTestData("Salt and Vinegar", "For those who like a little more tang", false));
                    _testDataSource.Add(crispsData);
                }

                return _testDataSource;
            }
        }
    }
}
