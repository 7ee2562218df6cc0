<%@ Control Language="C#" Inherits="SpaDevSimpleFormSample.TripLogListControl, SpaDevSimpleFormSample, Version=1.0.0.0, Culture=neutral, PublicKeyToken=588ff204b4c4a791" %>
<%@ Register TagPrefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<h2>Trip Log <asp:Label ID="lblFormMode" runat="server" /></h2>
<asp:Label ID="lblErrorMsg" runat="server" ForeColor="Red" />
<table>
    <tr>
        <td>Trip Date</td>
        <td><SharePoint:DateTimeControl ID="dtTripDate" runat="server" /></td>
    </tr>
    <tr>
        <td>Purpose</td>
        <td><asp:TextBox ID="txtPurpose" runat="server" /></td>
    </tr>
    <tr>
        <td>Description</td>
        <td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></td>
    </tr>
    <tr>
        <td>Met With</td>
        <td><SharePoint:PeopleEditor ID="ppMetWith" runat="server" /></td>
    </tr>
    <tr>
        <td>Total Miles</td>
        <td>
            <asp:TextBox ID="txtTotalMiles" runat="server" />
            <asp:CustomValidator ID="TotalMilesValidator" runat="server" ControlToValidate="txtTotalMiles"
                OnServerValidate="TotalMilesValidator_ServerValidate" Display="Dynamic" ErrorMessage="Total Miles must be a number." />
        </td>
    </tr>
    <tr>
        <td>Expenses</td>
        <td>
            <asp:TextBox ID="txtExpenses" runat="server" />
            <asp:CustomValidator ID="ExpensesValidator" runat="server" ControlToValidate="txtExpenses"
                OnServerValidate="ExpensesValidator_ServerValidate" Display="Dynamic" ErrorMessage="Expenses must be a number." />
        </td>
    </tr>
    <tr>
        <td>Related Link</td>
        <td>
            <asp:TextBox ID="txtRelatedLink" runat="server" />
            <asp:RegularExpressionValidator ID="UrlValidator" runat="server" ControlToValidate="txtRelatedLink"
                ValidationExpression="https?://\S+" Display="Dynamic" ErrorMessage="Related Link must be an http or https address." />
        </td>
    </tr>
    <tr>
        <td>Visit Type</td>
        <td>
            <asp:RadioButtonList ID="radVisitType" runat="server">
                <asp:ListItem>Business</asp:ListItem>
                <asp:ListItem>Personal</asp:ListItem>
                <asp:ListItem>Other</asp:ListItem>
            </asp:RadioButtonList>
        </td>
    </tr>
</table>
<asp:Panel ID="panelDates" runat="server">
    Created at <asp:Label ID="lblCreatedDate" runat="server" /> by <asp:Label ID="lblCreatedBy" runat="server" /><br />
    Last modified at <asp:Label ID="lblLastModifiedDate" runat="server" /> by <asp:Label ID="lblLastModifiedBy" runat="server" />
</asp:Panel>
<asp:Button ID="cmdOK" runat="server" Text="OK" OnClick="cmdOK_Click" />
<asp:Button ID="cmdCancel" runat="server" Text="Cancel" OnClick="cmdCancel_Click" CausesValidation="false" />
