/*
 * Validator that passes a non-empty value only when it names an existing file; a directory path
 * gives false.
 */
using System.IO;

namespace SPaDevToolkit.StsAdm.Validators
{
  public class SPaFileExistsValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
  {
    #region Methods (1)

    public override bool Validate(string value)
    {
      if (base.Validate(value))
      {
        FileInfo fi = new FileInfo(value);

        return fi.Exists;
      }
      else
        return false;
    } 

    #endregion Methods 
  }
}
