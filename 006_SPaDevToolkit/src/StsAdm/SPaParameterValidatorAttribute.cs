/*
 * Base for string-parameter validator attributes; its Validate accepts every value, null included.
 */
using System;

namespace SPaDevToolkit.StsAdm {
  public abstract class SPaParameterValidatorAttribute : Attribute {
    protected SPaParameterValidatorAttribute() { }

    public virtual bool Validate(string value) {
      return true;
    }
  }
}
