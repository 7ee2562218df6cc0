/*
 * Contract for a command that runs on a text command and returns an integer result with text
 * output.
 */
using Microsoft.Win32;

namespace SPaDevToolkit.StsAdm
{
  public interface ISPaCommandTemplate
  {
    #region Methods (1)

    int Run(string command,out string output);

    #endregion Methods 
  }

}
