// Stand-in for SharePoint's SPWebService: the farm's web service, the parent of a farm-scoped feature.
namespace Microsoft.SharePoint.Administration
{
    public class SPWebService
    {
    }
}
