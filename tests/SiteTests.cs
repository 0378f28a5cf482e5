/*
 * End-to-end tests of the sample site, run against the one server that the shared Site collection
 * fixture starts. Each test gets or posts a page and matches its markup. The pages' data and their
 * control IDs are part of what is checked; the IDs are i plus an index, nested item by item.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Samples.Tests
{
    [Collection("Site")]
    public class SiteTests
    {
        private readonly SiteFixture _site;

        public SiteTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Drops whitespace between tags, so expected markup can be written on one line whatever
        /// the pages' indentation.
        /// </summary>
        private static string Squeeze(string html)
        {
            return Regex.Replace(html, @">\s+<", "><");
        }

        [Fact]
        public void Index_LinksEachSample()
        {
            string html = _site.Get("");
            foreach (string page in new[] { "SimpleStaticHierarchicalRepeater", "SimpleMenu", "TreeView", "NestedSortable" })
            {
                Assert.Contains("href=\"" + page + ".aspx\"", html);
            }
        }

        [Fact]
        public void SimpleStaticPage_RendersTheTreeAsNestedListsWithoutTheRoot()
        {
            Assert.Contains("<ul><li>Pie</li><li>Cake</li><li>Fruit<ul><li>Apples<ul><li>Granny Smith</li><li>Goldern Delicious</li></ul></li>" +
                "<li>Pears</li><li>Oranges</li></ul></li><li>Crisps</li></ul>", Squeeze(_site.Get("SimpleStaticHierarchicalRepeater.aspx")));
        }

        [Fact]
        public void SimpleMenu_ClickItem_ShowsItsTextAndDescription()
        {
            // Posting the link's unique ID as __EVENTTARGET raises its click as a browser's
            // postback script would. i1 is the second top-level item, Cake.
            string html = _site.Post("SimpleMenu.aspx", _site.Get("SimpleMenu.aspx"), "__EVENTTARGET", "MenuHierarchicalRepeater$i1$ItemLinkButton");
            Assert.Contains("<h2>Cake</h2>", html);
            Assert.Contains("<p>Chocolate sponge</p>", html);
        }

        [Fact]
        public void SimpleMenu_CompleteOrder_ListsTheTickedItemsOnly()
        {
            // The IDs nest by item: i2$i0$i0 is Fruit, Apples, Granny Smith. "on" is what a
            // browser posts for a ticked box, and the button's name and value mark it as the one
            // clicked.
            string html = _site.Post("SimpleMenu.aspx", _site.Get("SimpleMenu.aspx"),
                "MenuHierarchicalRepeater$i2$i0$i0$SelectedCheckbox", "on",
                "MenuHierarchicalRepeater$i3$SelectedCheckbox", "on",
                "CompleteOrderButton", "Complete order");
            Assert.Contains("<ul><li>Granny Smith: A tangy green apple</li><li>Crisps: Just plain ready salted</li></ul>", html);
            Assert.DoesNotContain("Oranges:", html);
        }

        [Fact]
        public void TreeView_ClickItem_KeepsTheStatesTheUserLeftAndShowsTheDescription()
        {
            string html = _site.Get("TreeView.aspx");
            // The states string starts with Pie's letter, as the post below shows by changing its
            // first c to e. The letters appear as the li classes.
            Assert.Contains("value=\"ccccecceecccc\"", html);
            Assert.Matches("<li class='c'><button[^>]*></button><a[^>]*>Pie</a>", Squeeze(html));

            // Pie expanded by the user, then a click on Cake
            html = Squeeze(_site.Post("TreeView.aspx", html, "ExpandCollapseStatesHiddenField", "ecccecceecccc",
                "__EVENTTARGET", "TreeViewHierarchicalRepeater$i1$ItemLinkButton"));
            Assert.Matches("<li class='e'><button[^>]*></button><a[^>]*>Pie</a><ul><li class='c'><a[^>]*>Steak and ale</a>", html);
            Assert.Contains("<h2>Cake</h2><p>Chocolate sponge</p>", html);
        }

        [Fact]
        public void TreeView_TooShortStates_FailsThePage()
        {
            // A three-letter states string is shorter than the tree needs. Post turns the error
            // response into text that starts with "Error ".
            string html = _site.Post("TreeView.aspx", _site.Get("TreeView.aspx"), "ExpandCollapseStatesHiddenField", "ecc",
                "__EVENTTARGET", "TreeViewHierarchicalRepeater$i1$ItemLinkButton");
            Assert.StartsWith("Error ", html);
            Assert.Contains("The ExpandCollapseState string for the treeview is too short", html);
        }

        [Fact]
        public void NestedSortable_MovedItems_RenderInTheNewOrderThatLaterPostbacksKeep()
        {
            // Crisps to the top and Pears into Apples' list, as the page's script writes it after the drops
            string serializedItems = string.Join("&", Array.ConvertAll(new[] { "3=", "0=", "1=", "2=", "2/0=2", "2/0/0=2/0", "2/0/1=2/0", "2/1=2/0", "2/2=2" },
                pair => Uri.EscapeDataString("nestedSortableList[" + pair.Split('=')[0] + "]") + "=" + Uri.EscapeDataString(pair.Split('=')[1])));
            // The expected paths are the new ones: Crisps is 0 and Fruit is 3. Pears, given parent
            // 2/0, is now third under Apples at 3/0/2, after the two children that .* skips.
            string newOrder = "<ul><li data-path='0'><a[^>]*>Crisps</a></li><li data-path='1'><a[^>]*>Pie</a></li><li data-path='2'><a[^>]*>Cake</a></li>" +
                "<li data-path='3'><a[^>]*>Fruit</a><ul><li data-path='3/0'><a[^>]*>Apples</a><ul>.*Goldern Delicious</a></li>" +
                "<li data-path='3/0/2'><a[^>]*>Pears</a></li></ul></li><li data-path='3/1'><a[^>]*>Oranges</a></li></ul></li></ul>";

            // The i1 click goes with the drag, and Cake, which was i1 before the move, is what
            // shows, so the click is taken in the order that was rendered.
            string html = _site.Post("NestedSortable.aspx", _site.Get("NestedSortable.aspx"), "SerializedItemsHiddenField", serializedItems,
                "__EVENTTARGET", "NestedSortableHierarchicalRepeater$i1$ItemLinkButton");
            Assert.Matches(newOrder, Squeeze(html));
            Assert.Contains("<h2>Cake</h2>", html);

            // The second post clicks i0, now Crisps, and the tree must still render in the new
            // order.
            html = _site.Post("NestedSortable.aspx", html, "__EVENTTARGET", "NestedSortableHierarchicalRepeater$i0$ItemLinkButton");
            Assert.Matches(newOrder, Squeeze(html));
            Assert.Contains("<h2>Crisps</h2><p>Just plain ready salted</p>", Squeeze(html));
        }
    }
}
