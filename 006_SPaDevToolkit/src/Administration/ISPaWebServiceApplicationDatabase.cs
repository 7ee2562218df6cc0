namespace SPaDevToolkit.Administration
{
    /// <summary>
    /// Database that belongs to a service application.
    /// </summary>
    public interface ISPaWebServiceApplicationDatabase
    {
    }
}
