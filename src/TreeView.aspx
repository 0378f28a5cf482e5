<%@ Page Language="C#" AutoEventWireup="true" Inherits="Samples.TreeView" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>A tree view</title>
    <style type="text/css">
        li.c > ul { display: none; }
        .toggle { width: 2em; }
        li.e > .toggle::before { content: "-"; }
        li.c > .toggle::before { content: "+"; }
    </style>
    <script type="text/javascript">
        // Shows or hides an item's children at once, then records every item's state in document order:
        // 'e' for expanded and 'c' for collapsed, as the page reads them back on the next postback
        function toggleItem(button) {
            var item = button.parentNode;
            item.className = item.className == 'e' ? 'c' : 'e';
            var states = '';
            var items = document.getElementById('tree').getElementsByTagName('li');
            for (var i = 0; i < items.length; i++) {
                states += items[i].className;
            }
            document.getElementById(expandCollapseHiddenFieldId).value = states;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h1><asp:Image ID="Image1" runat="server" ImageUrl="~/images/blank.gif" /> A tree view <asp:Image ID="Image2" runat="server" ImageUrl="~/images/blank.gif" /></h1>
        <asp:HiddenField ID="ExpandCollapseStatesHiddenField" runat="server" />
        <div id="tree">
            <dave:HierarchicalRepeater ID="TreeViewHierarchicalRepeater" runat="server" OnItemCommand="TreeViewHierarchicalRepeater_ItemCommand">
                <HeaderTemplate><ul></HeaderTemplate>
                <ItemTemplate>
                    <li class='<%# (bool)Eval("Expanded") ? "e" : "c" %>'>
                        <asp:PlaceHolder runat="server" Visible='<%# Container.HasChildren %>'><button type="button" class="toggle" onclick="toggleItem(this)"></button></asp:PlaceHolder>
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
</body>
</html>
