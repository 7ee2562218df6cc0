<%-- Stand-in for SharePoint's list view page (AllItems.aspx): the items of the list whose folder the page lies in,
     with links to the forms of their content types. --%>
<%@ Page Language="C#" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="Microsoft.SharePoint" %>
<script runat="server">
    SPList List;

    string FormLink(string formUrl, string query)
    {
        string folder = Request.Path.Substring(0, Request.Path.LastIndexOf('/'));
        return folder + "/" + formUrl + (formUrl.Contains("?") ? "&" : "?") + "List=" + List.ID + query + "&Source=" + Server.UrlEncode(Request.Path);
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        List = SPContext.Current.Web.Lists.First(l => l.DefaultViewUrl == Request.Path);
    }
</script>
<html>
<head><title><%: List.Title %></title></head>
<body>
    <h2><%: List.Title %></h2>
    <p><%: List.Description %></p>
    <% foreach (SPContentType contentType in List.ContentTypes.Where(c => c.NewFormUrl != "")) { %>
        <a href="<%: FormLink(contentType.NewFormUrl, "&ContentTypeId=" + contentType.Id) %>">New <%: contentType.Name %></a>
    <% } %>
    <table>
        <tr><th>ID</th><th>Title</th><th></th><th></th></tr>
        <% foreach (SPListItem item in List.Items) { %>
        <tr>
            <td><%: item.ID %></td>
            <td><%: item["Title"] %></td>
            <td><a href="<%: FormLink(item.ContentType.DisplayFormUrl, "&ID=" + item.ID) %>">Display</a></td>
            <td><a href="<%: FormLink(item.ContentType.EditFormUrl, "&ID=" + item.ID) %>">Edit</a></td>
        </tr>
        <% } %>
    </table>
</body>
</html>
