namespace SPaDevToolkit.StsAdm
{
    /// <summary>
    /// Interface that SPaDevTool command classes must implement to work properly with the SPaDev Toolkit framework
    /// </summary>
    public interface ISPaCommandTemplate 
    {
        /// <summary>
        /// Executes the command class
        /// </summary>
        /// <param name="command">Command name command interpreter expects (Not the name of this the implementing class)</param>
        /// <param name="output">Output the command class wishes to return</param>
        /// <returns>Value handed back to STSADM as the command's result.</returns>
        int Run(string command, out string output);

    }
}
