/*
 * Diagnostics area name that the Northwind classes pass with their Logger calls.
 */
namespace SPaDevToolkit.Samples.Northwind.Diagnostics
{
    public static class AreaNames
    {
        public const string Northwind = "Northwind";
    }
}
