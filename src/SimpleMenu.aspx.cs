/*
 * Shows a hierarchical menu of test items, a description panel for a clicked item, and a summary
 * of checked bottom-level items when an order is completed. The TestDataSource property builds the
 * tree in memory and caches it only for the current request, so each postback rebuilds the same
 * tree and path lookups keep working. The repeater is bound only on the first request. On later
 * requests the click handler maps a command's path back to a data item, and the order handler
 * recursively reads the checkboxes in the repeater's own items before binding the chosen data
 * items into a second repeater.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DaveControls.HierarchicalControls;
using DaveControls.HierarchicalControls.Data;

namespace Samples
{
    public class SimpleMenu : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HierarchicalRepeater MenuHierarchicalRepeater;
        protected PlaceHolder NoDescriptionPlaceholder;
        protected PlaceHolder DescriptionPlaceholder;
        protected Literal ItemTextLiteral;
        protected Literal ItemDescriptionLiteral;
        protected PlaceHolder NoOrderPlaceholder;
        protected PlaceHolder SelectionsPlaceholder;
        protected Repeater SelectionsRepeater;

        /// <summary>
        /// Menu node holding the text and description shown in the detail panel; child handling and
        /// GetItem come from HierarchyDataItemBase.
        /// </summary>
        private class SimpleMenuTestData : HierarchyDataItemBase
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

            public SimpleMenuTestData(string text, string description)
            {
                _text = text;
                _description = description;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // A postback doesn't rebind, so the handlers work with the repeater's existing items
            // rather than a freshly bound set.
            if (!IsPostBack)
            {
                DataBindList();
            }
        }

        private void DataBindList()
        {
            // Get the test data
            MenuHierarchicalRepeater.DataSource = TestDataSource;
            MenuHierarchicalRepeater.DataBind();
        }

        protected void MenuHierarchicalRepeater_ItemCommand(object sender, HierarchicalRepeaterCommandEventArgs e)
        {
            // Other command names do nothing here.
            if (e.CommandName == "ClickItem")
            {
                // The command argument is the item's Path. Get the item by calling the data source's GetItem() method,
                // passing in the path
                string path = e.CommandArgument.ToString();

                // Get the item from the source
                HierarchyDataItemBase itemSource = TestDataSource.GetItem(path);
                // A path with no matching item leaves both panels unchanged; the cast below holds
                // because every node TestDataSource creates is a SimpleMenuTestData.
                if (itemSource != null)
                {
                    // Found the source. Get it's description                    
                    SimpleMenuTestData simpleMenuItemSource = (SimpleMenuTestData)itemSource;
                    ItemTextLiteral.Text = simpleMenuItemSource.Text;
                    ItemDescriptionLiteral.Text = simpleMenuItemSource.Description;
                    DescriptionPlaceholder.Visible = true;
                    NoDescriptionPlaceholder.Visible = false;
                }             
            }
        }

        /// <summary>
        /// Binds the selections in the order the repeater walk found them; with nothing checked the
        /// list is empty, yet the selections panel still replaces the no-order panel.
        /// </summary>
        protected void CompleteOrderButton_Click(object sender, EventArgs e)
        {
            List<SimpleMenuTestData> selections = new List<SimpleMenuTestData>();
            // Find all the items that are last in the hierarchy and have been selected          
            GetSelectedItems(MenuHierarchicalRepeater.Items, selections);

            SelectionsRepeater.DataSource = selections;
            SelectionsRepeater.DataBind();
            SelectionsPlaceholder.Visible = true;
            NoOrderPlaceholder.Visible = false;
        }

        /// <summary>
        /// Depth-first walk: an item with children is only descended into, never checked itself,
        /// while a childless item counts when its SelectedCheckbox exists and is checked. Matches
        /// are appended in visit order to the shared list. If the items mirror the test tree and
        /// Pears and Granny Smith are ticked, the result is Granny Smith then Pears, because Apples
        /// comes before Pears under Fruit.
        /// </summary>
        private void GetSelectedItems(List<HierarchicalRepeaterItem> repeaterItems, List<SimpleMenuTestData> selectedItems)
        {
            foreach(HierarchicalRepeaterItem repeaterItem in repeaterItems)
            {
                // Find items that are lowest in the hierarchy - these will be the only ones with checkboxes
                if (!repeaterItem.HasChildren)
                {
                    CheckBox cb = repeaterItem.FindControl("SelectedCheckbox") as CheckBox;
                    // An item without that control, or with another control type under that ID, is
                    // skipped rather than failing a cast.
                    if (cb != null && cb.Checked)
                    {
                        // The data object is looked up by Path so the list carries descriptions; a
                        // path with no match adds nothing.
                        HierarchyDataItemBase itemSource = TestDataSource.GetItem(repeaterItem.Path);
                        if (itemSource != null)
                        {
                            selectedItems.Add((SimpleMenuTestData)itemSource);
                        }
                    }
                }
                else
                {
                    // Recurse through the child items and find the ones that are checked
                    GetSelectedItems(repeaterItem.Items, selectedItems);
                }
            }
        }
        /// <summary>
        /// Lives only as long as this page instance, so it is filled again on first use in each
        /// request.
        /// </summary>
        private SimpleMenuTestData _testDataSource;
        private SimpleMenuTestData TestDataSource
        {
            get
            {
                if (_testDataSource == null)
                {
                    // return a fictitious hierarchical data source, in this case a pretend 
                    // web.sitemap file
                    _testDataSource = new SimpleMenuTestData("rootItem", "this is the root and will be ignored");
                    _testDataSource.Add(new SimpleMenuTestData("Pie", "Chicken and mushroom flavour"));                    
                    _testDataSource.Add(new SimpleMenuTestData("Cake", "Chocolate sponge"));
                    SimpleMenuTestData fruitData = new SimpleMenuTestData("Fruit", "A healthy option");
                    SimpleMenuTestData appleData = new SimpleMenuTestData("Apples", "Different varieties available");
                    SimpleMenuTestData pearsData = new SimpleMenuTestData("Pears", "A juicy snack");
                    SimpleMenuTestData orangesData = new SimpleMenuTestData("Oranges", "High in Vitamin C");
                    fruitData.Add(appleData);
                    fruitData.Add(pearsData);
                    fruitData.Add(orangesData);
                    SimpleMenuTestData grannySmithData = new SimpleMenuTestData("Granny Smith", "A tangy green apple");
                    SimpleMenuTestData goldenDeliciousData = new SimpleMenuTestData("Goldern Delicious", "A crisp red apple");
                    appleData.Add(grannySmithData);
                    appleData.Add(goldenDeliciousData);
                    _testDataSource.Add(fruitData);
                    _testDataSource.Add(new SimpleMenuTestData("Crisps", "Just plain ready salted"));
                }

                return _testDataSource;
            }
        }        
    }
}
