<%@ Page Language="C#" AutoEventWireup="true" Inherits="Samples.SimpleStaticHierarchicalRepeater" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>A simple static hierarchical repeater</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>A simple static hierarchical repeater</h1>
        <dave:HierarchicalRepeater ID="SimpleHierarchicalRepeater" runat="server">
            <HeaderTemplate><ul></HeaderTemplate>
            <ItemTemplate>
                <li><%# Eval("Text") %><asp:PlaceHolder ID="ChildItemsPlaceHolder" runat="server" /></li>
            </ItemTemplate>
            <FooterTemplate></ul></FooterTemplate>
        </dave:HierarchicalRepeater>
        <p><a href="default.aspx">Back to the samples</a></p>
    </form>
</body>
</html>
