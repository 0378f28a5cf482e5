/*
 * Unit tests of the data classes that need no web server. A small tree is built from a test
 * subclass, then GetItem's path lookup and the sorter's rebuilding are checked by reading the tree
 * back as text.
 */
using System.Collections.Generic;
using DaveControls.HierarchicalControls.Data;
using DaveControls.HierarchicalControls.NestedSortable;
using Xunit;

namespace Samples.Tests
{
    public class LibraryTests
    {
        private class TestData : HierarchyDataItemBase
        {
            public string Text;

            /// <summary>
            /// Children are added in the order given, so a whole tree can be written as one nested
            /// expression.
            /// </summary>
            public TestData(string text, params TestData[] children)
            {
                Text = text;
                foreach (TestData child in children)
                {
                    Add(child);
                }
            }
        }

        // root: Pie, Fruit (Apples, Pears), Crisps
        private static TestData CreateTree()
        {
            return new TestData("root", new TestData("Pie"), new TestData("Fruit", new TestData("Apples"), new TestData("Pears")), new TestData("Crisps"));
        }

        // The tree in document order, each item's text followed by its children in brackets
        private static string Describe(HierarchyDataItemBase item)
        {
            List<string> children = new List<string>();
            // The cast holds because every item that CreateTree builds is TestData.
            foreach (TestData child in item)
            {
                children.Add(child.Text + (child.HasChildren ? "(" + Describe(child) + ")" : ""));
            }
            return string.Join(", ", children);
        }

        [Fact]
        public void GetItem_FindsTheItemAtAPathAndNullWhereNoneStands()
        {
            TestData root = CreateTree();
            Assert.Equal("Pears", ((TestData)root.GetItem("1/1")).Text);
            // In turn: 3 is past the root's last child, Pie has no children, -1 is negative, x is
            // no number, and the empty path splits into one empty part that fails to parse.
            foreach (string path in new[] { "3", "0/0", "1/-1", "1/x", "" })
            {
                Assert.Null(root.GetItem(path));
            }
        }

        [Fact]
        public void Sorter_MovesAnItemIntoAnotherParentAndReordersSiblings()
        {
            TestData root = CreateTree();
            // Crisps first, then Fruit, with Pie moved into Fruit's list between Apples and Pears
            new HierarchyDataSorter(root, "list", "list%5B2%5D=&list%5B1%5D=&list%5B1%2F0%5D=1&list%5B0%5D=1&list%5B1%2F1%5D=1").ReOrderHierarchyData();
            // Parents are looked up by their old paths before anything moves, so "1" still means
            // Fruit. Items are appended to their parents in string order, which makes Fruit's
            // order Apples, Pie, Pears.
            Assert.Equal("Crisps, Fruit(Apples, Pie, Pears)", Describe(root));
        }

        [Fact]
        public void Sorter_EmptyString_LeavesTheTreeAsItIs()
        {
            TestData root = CreateTree();
            new HierarchyDataSorter(root, "list", string.Empty).ReOrderHierarchyData();
            Assert.Equal("Pie, Fruit(Apples, Pears), Crisps", Describe(root));
        }
    }
}
