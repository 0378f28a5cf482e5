<%@ Page Language="C#" AutoEventWireup="true" Inherits="Samples.SimpleMenu" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>A simple menu</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>A simple menu</h1>
        <dave:HierarchicalRepeater ID="MenuHierarchicalRepeater" runat="server" OnItemCommand="MenuHierarchicalRepeater_ItemCommand">
            <HeaderTemplate><ul></HeaderTemplate>
            <ItemTemplate>
                <li>
                    <asp:CheckBox ID="SelectedCheckbox" runat="server" Visible='<%# !Container.HasChildren %>' />
                    <asp:LinkButton ID="ItemLinkButton" runat="server" CommandName="ClickItem" CommandArgument='<%# Container.Path %>' Text='<%# Eval("Text") %>' />
                    <asp:PlaceHolder ID="ChildItemsPlaceHolder" runat="server" />
                </li>
            </ItemTemplate>
            <FooterTemplate></ul></FooterTemplate>
        </dave:HierarchicalRepeater>
        <asp:PlaceHolder ID="NoDescriptionPlaceholder" runat="server">
            <p>Click an item to see its description.</p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="DescriptionPlaceholder" runat="server" Visible="false">
            <h2><asp:Literal ID="ItemTextLiteral" runat="server" /></h2>
            <p><asp:Literal ID="ItemDescriptionLiteral" runat="server" /></p>
        </asp:PlaceHolder>
        <p><asp:Button ID="CompleteOrderButton" runat="server" Text="Complete order" OnClick="CompleteOrderButton_Click" /></p>
        <asp:PlaceHolder ID="NoOrderPlaceholder" runat="server">
            <p>Tick the items you want, then complete your order.</p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="SelectionsPlaceholder" runat="server" Visible="false">
            <h2>Your order</h2>
            <asp:Repeater ID="SelectionsRepeater" runat="server">
                <HeaderTemplate><ul></HeaderTemplate>
                <ItemTemplate><li><%# Eval("Text") %>: <%# Eval("Description") %></li></ItemTemplate>
                <FooterTemplate></ul></FooterTemplate>
            </asp:Repeater>
        </asp:PlaceHolder>
        <p><a href="default.aspx">Back to the samples</a></p>
    </form>
</body>
</html>
