<%@ Page Language="C#" Inherits="SPaDevToolkit.Samples.Northwind.AdminUI.CreateNorthwindApplication, SPaDevToolkit.Samples.Northwind, Version=1.0.0.0, Culture=neutral, PublicKeyToken=588ff204b4c4a791" %>
<%@ Register TagPrefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<%@ Register TagPrefix="WebUI" Namespace="System.Web.UI" Assembly="System.Web" %>
<html>
<head runat="server">
    <title>Northwind Service Application</title>
</head>
<body>
    <form id="formNorthwindApplication" runat="server">
        <SharePoint:FormDigest ID="FormDigest1" runat="server" />
        <h2><asp:Literal ID="litPageTitle" runat="server" Text="Northwind Service Application" /></h2>
        <p><asp:Literal ID="litPageDescription" runat="server" Text="Specify the name, the application pool and the database of the Northwind service application." /></p>
        <h3>Name</h3>
        <asp:Label ID="lblApplicationDescription" runat="server" Text="Type a name for the service application." />
        <SharePoint:InputFormTextBox ID="txtBoxServiceName" runat="server" />
        <SharePoint:InputFormRequiredFieldValidator ID="vdtxbServiceName" runat="server" ControlToValidate="txtBoxServiceName"
            Display="Dynamic" ErrorMessage="You must type a name for the service application." />
        <h3>Application Pool</h3>
        <SharePoint:IisWebServiceApplicationPoolSection ID="appPoolSection" runat="server" />
        <h3>Database</h3>
        <SharePoint:ContentDatabaseSection ID="dbSection_Northwind" runat="server" />
        <h3>Default Proxy List</h3>
        <WebUI:UserControl ID="proxyGroupSection" runat="server" />
        <asp:Label ID="DescriptionLabelDefaultProxyGroup" runat="server" Text="Add this service application's proxy to the farm's default proxy list." />
        <asp:DropDownList ID="defaultProxyGroupDropDown" runat="server">
            <asp:ListItem Value="Default">Add to the default proxy list</asp:ListItem>
            <asp:ListItem Value="None">Do not add</asp:ListItem>
        </asp:DropDownList>
        <p><asp:Button ID="btnOK" runat="server" Text="OK" OnClick="BtnOK_Click" /></p>
    </form>
</body>
</html>
