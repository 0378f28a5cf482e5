using System;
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
    /// <summary>
    /// A simple test of the printing a hierarchical data structure (in this case simulated within the TestDataSource
    /// property that returns a SimpleTestData object (which simulates a sitemap.web file)
    /// </summary>
    public class SimpleStaticHierarchicalRepeater : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HierarchicalRepeater SimpleHierarchicalRepeater;

        /// <summary>
        /// Private class to simulate the hierarchical data source that generates our hierarchical list
        /// As our list is static, we only need to define a text field
        /// In a real application the hierarchical data source would inherit from HierarchyDataItemBase
        /// in this case we just typed the code from scratch
        /// </summary>
        private class SimpleTestData : HierarchyDataItemBase
        {
            private string _text;

            // A simple item can just be hardcoded
            public string Text
            {
                get { return _text; }
                set { _text = value; }
            }

            public SimpleTestData(string text)
            {
                _text = text;
            }
        }

        /// <summary>
        /// Per request cache; a new page instance is created for every request.
        /// </summary>
        private SimpleTestData _testDataSource;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Bound only on the first request; postbacks do not rebind.
            if (!IsPostBack)
            {
                // Assign data source and bind
                SimpleHierarchicalRepeater.DataSource = TestDataSource;
                SimpleHierarchicalRepeater.DataBind();
            }
        }

        /// <summary>
        /// Return a fictitious hierarchical data source that simulates a web.sitemap file
        /// </summary>
        private SimpleTestData TestDataSource
        {
            get
            {
                // Built lazily. The result is root, then Pie, Cake, Fruit (Apples with two
                // varieties, Pears, Oranges), then Crisps.
                if (_testDataSource == null)
                {
                    // return a fictitious hierarchical data source, in this case a pretend 
                    // web.sitemap file
                    _testDataSource = new SimpleTestData("rootItem");
                    _testDataSource.Add(new SimpleTestData("Pie"));
                    _testDataSource.Add(new SimpleTestData("Cake"));
                    SimpleTestData fruitData = new SimpleTestData("Fruit");
                    SimpleTestData appleData = new SimpleTestData("Apples");
                    SimpleTestData pearsData = new SimpleTestData("Pears");
                    SimpleTestData orangesData = new SimpleTestData("Oranges");
                    fruitData.Add(appleData);
                    fruitData.Add(pearsData);
                    fruitData.Add(orangesData);
                    SimpleTestData grannySmithData = new SimpleTestData("Granny Smith");
                    SimpleTestData goldenDeliciousData = new SimpleTestData("Goldern Delicious");
                    appleData.Add(grannySmithData);
                    appleData.Add(goldenDeliciousData);
                    _testDataSource.Add(fruitData);

                    // Crisps are an unhealthy option so they're separated off from the fresh fruit
                    _testDataSource.Add(new SimpleTestData("Crisps"));
                }

                return _testDataSource;
            }
        }
    }
}
