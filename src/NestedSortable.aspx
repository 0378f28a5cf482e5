<%@ Page Language="C#" AutoEventWireup="true" Inherits="Samples.NestedSortable" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>A nested sortable list</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1><asp:Image ID="Image1" runat="server" ImageUrl="~/images/blank.gif" /> A nested sortable list</h1>
        <p>Drag the items into a new order, then click one.</p>
        <asp:HiddenField ID="SerializedItemsHiddenField" runat="server" />
        <div id="nestedSortableList">
            <dave:HierarchicalRepeater ID="NestedSortableHierarchicalRepeater" runat="server" OnItemCommand="NestedSortableHierarchicalRepeater_ItemCommand">
                <HeaderTemplate><ul></HeaderTemplate>
                <ItemTemplate>
                    <li data-path='<%# Container.Path %>'>
                        <asp:LinkButton ID="ItemLinkButton" runat="server" CommandName="ClickItem" CommandArgument='<%# Container.Path %>' Text='<%# Eval("Text") %>' />
                        <asp:PlaceHolder ID="ChildItemsPlaceHolder" runat="server" />
                    </li>
                </ItemTemplate>
                <FooterTemplate></ul></FooterTemplate>
            </dave:HierarchicalRepeater>
        </div>
        <asp:PlaceHolder ID="NoDescriptionPlaceholder" runat="server">
            <p>Click an item to see its description.</p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="DescriptionPlaceholder" runat="server" Visible="false">
            <h2><asp:Literal ID="ItemTextLiteral" runat="server" /></h2>
            <p><asp:Literal ID="ItemDescriptionLiteral" runat="server" /></p>
        </asp:PlaceHolder>
        <p><a href="default.aspx">Back to the samples</a></p>
    </form>
    <script type="text/javascript" src="node_modules/sortablejs/Sortable.min.js"></script>
    <script type="text/javascript">
        // After each drop, writes every item's path as bound with its new parent's path, in document order,
        // in the nestedSortableList[path]=parentPath format that HierarchyDataSorter reads
        function serializeItems() {
            var pairs = [];
            var items = document.querySelectorAll('#nestedSortableList li');
            for (var i = 0; i < items.length; i++) {
                var parent = items[i].parentNode.closest('li');
                pairs.push(encodeURIComponent('nestedSortableList[' + items[i].getAttribute('data-path') + ']') + '=' +
                    encodeURIComponent(parent ? parent.getAttribute('data-path') : ''));
            }
            document.getElementById(serializedItemsHiddenFieldId).value = pairs.join('&');
        }

        var lists = document.querySelectorAll('#nestedSortableList ul');
        for (var i = 0; i < lists.length; i++) {
            new Sortable(lists[i], { group: 'nestedSortableList', onEnd: serializeItems });
        }
    </script>
</body>
</html>
