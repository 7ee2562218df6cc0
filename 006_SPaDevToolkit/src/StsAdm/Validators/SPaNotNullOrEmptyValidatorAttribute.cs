/*
 * Accepts any value that is neither null nor the empty string, so whitespace-only strings pass.
 */
using System;

namespace SPaDevToolkit.StsAdm.Validators {
  public class SPaNotNullOrEmptyValidatorAttribute : SPaParameterValidatorAttribute {
    public SPaNotNullOrEmptyValidatorAttribute() { }



    public override bool Validate(string value) {
      if (base.Validate(value)) {
        return !String.IsNullOrEmpty(value);
      }
      else
        return false;
    }
  }
}
