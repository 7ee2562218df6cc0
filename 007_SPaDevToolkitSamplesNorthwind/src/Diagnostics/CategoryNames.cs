/*
 * Diagnostics category names for Logger calls; the service and proxy classes here pass Service.
 */
namespace SPaDevToolkit.Samples.Northwind.Diagnostics
{
    public static class CategoryNames
    {
        public const string Service = "Service";
        public const string WebParts = "Web Parts";
    }
}
