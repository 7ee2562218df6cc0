<%@ Page Language="C#" Inherits="SpaDevSimpleFormSample.TripLogListForm, SpaDevSimpleFormSample, Version=1.0.0.0, Culture=neutral, PublicKeyToken=588ff204b4c4a791" %>
<%@ Register TagPrefix="SPaDev" TagName="TripLogListControl" Src="TripLogListControl.ascx" %>
<html>
<head runat="server">
    <title>Sample Trip Log</title>
</head>
<body>
    <form id="formTripLog" runat="server">
        <SPaDev:TripLogListControl ID="TripLogListControl1" runat="server" />
    </form>
</body>
</html>
