<%@ Page Language="C#" AutoEventWireup="true" Inherits="Samples._Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DaveControls.HierarchicalControls samples</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>DaveControls.HierarchicalControls samples</h1>
        <ul>
            <li><a href="SimpleStaticHierarchicalRepeater.aspx">A simple static hierarchical repeater</a></li>
            <li><a href="SimpleMenu.aspx">A simple menu</a></li>
            <li><a href="TreeView.aspx">A tree view</a></li>
            <li><a href="NestedSortable.aspx">A nested sortable list</a></li>
        </ul>
    </form>
</body>
</html>
