<%@ Page Language="C#" Inherits="SPaDevToolkit.Samples.Northwind.Solution.LAYOUTS.Northwind.ApplicationPage1, SPaDevToolkit.Samples.Northwind, Version=1.0.0.0, Culture=neutral, PublicKeyToken=588ff204b4c4a791" %>
<html>
<head runat="server">
    <title>Northwind</title>
</head>
<body>
    <form id="formApplicationPage1" runat="server">
        <h2>Northwind</h2>
    </form>
</body>
</html>
