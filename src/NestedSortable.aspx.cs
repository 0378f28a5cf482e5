using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DaveControls.HierarchicalControls;
using DaveControls.HierarchicalControls.Data;
using DaveControls.HierarchicalControls.NestedSortable;

namespace Samples
{
    public class NestedSortable : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Image Image1;
        protected HierarchicalRepeater NestedSortableHierarchicalRepeater;
        protected HiddenField SerializedItemsHiddenField;
        protected PlaceHolder NoDescriptionPlaceholder;
        protected PlaceHolder DescriptionPlaceholder;
        protected Literal ItemTextLiteral;
        protected Literal ItemDescriptionLiteral;

        /// <summary>
        /// Marked serializable because the tree is stored in ViewState, which can only persist
        /// serializable objects; removing the attribute breaks saving the page state.
        /// </summary>
        [Serializable]
        private class NestedSortableTestData : HierarchyDataItemBase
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

            public NestedSortableTestData(string text, string description)
            {
                _text = text;
                _description = description;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every request, postbacks included, so the client script always knows
            // the hidden field's client ID. The type and key pair means a second registration in
            // the same request is ignored.
            Page.ClientScript.RegisterClientScriptBlock(GetType(), "serializedItems",
            string.Format("var serializedItemsHiddenFieldId = '{0}';", SerializedItemsHiddenField.ClientID), true);

            // On postback the list is only rebound after a command, in ReOrderAndDataBindList.
            if (!IsPostBack)
            {
                DataBindList();
            }
        }

        /// <summary>
        /// Order matters: read the tree from view state, reorder it, write it back, clear the
        /// posted order, then rebind.
        /// </summary>
        private void ReOrderAndDataBindList()
        {
            // Create an instance of the test data. We need to do this into order to get
            // a reference to the original test data, so we can call ReOrderHierarchyData()
            NestedSortableTestData nestedSortableTestData = TestDataSource;

            // Reorder the test data, according to the serialized string that represents the new hierarchy
            HierarchyDataSorter hierarchyDataSorter = new HierarchyDataSorter(nestedSortableTestData, "nestedSortableList", SerializedItemsHiddenField.Value);
            // This relies on the sorter reordering nestedSortableTestData itself, since that same
            // object is what gets written back below.
            hierarchyDataSorter.ReOrderHierarchyData();

            // Save the test data back to view state
            TestDataSource = nestedSortableTestData;
            // Cleared so the same serialized order is not posted and applied again on the next
            // postback.
            SerializedItemsHiddenField.Value = string.Empty;

            DataBindList();
        }

        private void DataBindList()
        {
            // Retrieve the test data from the view state
            NestedSortableHierarchicalRepeater.DataSource = TestDataSource;
            NestedSortableHierarchicalRepeater.DataBind();
        }

        /// <summary>
        /// The item is looked up before the reorder, so the path still refers to the tree as it was
        /// last rendered. The reorder then runs for every command, not only ClickItem.
        /// </summary>
        protected void NestedSortableHierarchicalRepeater_ItemCommand(object sender, HierarchicalRepeaterCommandEventArgs e)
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
                    NestedSortableTestData nestedSortableItemSource = (NestedSortableTestData)itemSource;
                    ItemTextLiteral.Text = nestedSortableItemSource.Text;
                    ItemDescriptionLiteral.Text = nestedSortableItemSource.Description;
                    DescriptionPlaceholder.Visible = true;
                    NoDescriptionPlaceholder.Visible = false;
                }
            }

            // Re-order the hierarchical data and rebind, if any items have been moved around
            ReOrderAndDataBindList();
        }

        // Storing test data in the view state means that an application that uses one of the extenders
        // needs to do some work to ensure that items are databound from the object storage (database, xml etc)
        // after the data is reordered. In this example, the test data is databound each time, but in a real application
        // where data isn't in view state, then this needs to optimized 
        private NestedSortableTestData TestDataSource
        {
            // On first access this builds the default tree and stores it in view state. Later
            // postbacks read back the stored and possibly reordered tree, so the defaults are used
            // only once.
            get
            {
                NestedSortableTestData data = ViewState["TestDataSource"] as NestedSortableTestData;
                if (data == null)
                {
                    // return a fictitious hierarchical data source, in this case a pretend 
                    // web.sitemap file
                    data = new NestedSortableTestData("rootItem", "this is the root and will be ignored");
                    data.Add(new NestedSortableTestData("Pie", "Chicken and mushroom flavour"));
                    data.Add(new NestedSortableTestData("Cake", "Chocolate sponge"));
                    NestedSortableTestData fruitData = new NestedSortableTestData("Fruit", "A healthy option");
                    NestedSortableTestData appleData = new NestedSortableTestData("Apples", "Different varieties available");
                    NestedSortableTestData pearsData = new NestedSortableTestData("Pears", "A juicy snack");
                    NestedSortableTestData orangesData = new NestedSortableTestData("Oranges", "High in Vitamin C");
                    fruitData.Add(appleData);
                    fruitData.Add(pearsData);
                    fruitData.Add(orangesData);
                    NestedSortableTestData grannySmithData = new NestedSortableTestData("Granny Smith", "A tangy green apple");
                    NestedSortableTestData goldenDeliciousData = new NestedSortableTestData("Goldern Delicious", "A crisp red apple");
                    appleData.Add(grannySmithData);
                    appleData.Add(goldenDeliciousData);
                    data.Add(fruitData);
                    data.Add(new NestedSortableTestData("Crisps", "Just plain ready salted"));

                    // Stored immediately, so later reads in this request and later postbacks see
                    // this same tree.
                    ViewState["TestDataSource"] = data;
                }

                return data;
            }

            set
            {
                ViewState["TestDataSource"] = value;
            }
        }
    }
}
