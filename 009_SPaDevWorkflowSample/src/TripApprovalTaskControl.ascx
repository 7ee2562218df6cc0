<%@ Control Language="C#" Inherits="SPaDevWorkflowSample.TripApprovalTaskControl, SPaDevWorkflowSample, Version=1.0.0.0, Culture=neutral, PublicKeyToken=588ff204b4c4a791" %>
<h2>Trip Approval</h2>
<asp:Label ID="lblErrorMsg" runat="server" ForeColor="Red" />
<table>
    <tr>
        <td>Approval</td>
        <td>
            <asp:RadioButtonList ID="radStatus" runat="server">
                <asp:ListItem>Approved</asp:ListItem>
                <asp:ListItem>Rejected</asp:ListItem>
            </asp:RadioButtonList>
            <asp:RequiredFieldValidator ID="ApprovalStatusRequiredValidator" runat="server" ControlToValidate="radStatus"
                Display="Dynamic" ErrorMessage="Choose whether the trip is approved or rejected." />
        </td>
    </tr>
    <tr>
        <td>Comments</td>
        <td><asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" /></td>
    </tr>
</table>
<asp:Panel ID="panelDates" runat="server">
    Created at <asp:Label ID="lblCreatedDate" runat="server" /> by <asp:Label ID="lblCreatedBy" runat="server" /><br />
    Last modified at <asp:Label ID="lblLastModifiedDate" runat="server" /> by <asp:Label ID="lblLastModifiedBy" runat="server" />
</asp:Panel>
<asp:Button ID="cmdOK" runat="server" Text="OK" OnClick="cmdOK_Click" />
<asp:Button ID="cmdCancel" runat="server" Text="Cancel" OnClick="cmdCancel_Click" CausesValidation="false" />
