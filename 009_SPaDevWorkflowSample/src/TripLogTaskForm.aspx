<%@ Page Language="C#" Inherits="SPaDevWorkflowSample.TripLogTaskForm, SPaDevWorkflowSample, Version=1.0.0.0, Culture=neutral, PublicKeyToken=588ff204b4c4a791" %>
<%@ Register TagPrefix="SPaDev" TagName="TripApprovalTaskControl" Src="TripApprovalTaskControl.ascx" %>
<html>
<head runat="server">
    <title>Trip Approval Task</title>
</head>
<body>
    <form id="formTripApproval" runat="server">
        <SPaDev:TripApprovalTaskControl ID="TripApprovalTaskControl1" runat="server" />
    </form>
</body>
</html>
