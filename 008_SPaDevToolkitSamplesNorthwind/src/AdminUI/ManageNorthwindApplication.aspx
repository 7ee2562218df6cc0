<%@ Page Language="C#" Inherits="SPaDevToolkit.Samples.Northwind.AdminUI.ManageNorthwindApplication, SPaDevToolkit.Samples.Northwind, Version=1.0.0.0, Culture=neutral, PublicKeyToken=588ff204b4c4a791" %>
<html>
<head runat="server">
    <title>Manage Northwind Service Application</title>
</head>
<body>
    <form id="formManage" runat="server">
        <h2>Manage Northwind Service Application</h2>
        <table>
            <tr>
                <td>Products</td>
                <td><asp:Label ID="lblNumProducts" runat="server" /></td>
            </tr>
            <tr>
                <td>Orders</td>
                <td><asp:Label ID="lblNumOrders" runat="server" /></td>
            </tr>
        </table>
    </form>
</body>
</html>
