/*
 * Accepts a value only when it is non-null, non-empty and the Guid constructor parses it; any
 * exception from parsing, such as FormatException, yields false.
 */
using System;

namespace SPaDevToolkit.StsAdm.Validators
{
  public class SPaGuidValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
  {
    public SPaGuidValidatorAttribute() { }

    public override bool Validate(string value) {
      if (base.Validate(value)) {
        try {
          new Guid(value);
          return true;
        }
        catch (Exception) {
          return false;
        }
      }
      else
        return false;
    }
  }
}
