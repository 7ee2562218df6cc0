namespace SPaDevToolkit
{
    /// <summary>
    /// Object of the toolkit that stands for a SharePoint object.
    /// </summary>
    public interface ISPaObject
    {
    }
}
