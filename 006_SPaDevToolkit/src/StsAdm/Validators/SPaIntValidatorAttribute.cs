/*
 * Accepts a value only when int.TryParse succeeds, so null, empty, fractional or out-of-range
 * strings such as "2147483648" fail.
 */
namespace SPaDevToolkit.StsAdm.Validators {
  public class SPaIntValidatorAttribute : SPaParameterValidatorAttribute {
    public SPaIntValidatorAttribute() { }

    public override bool Validate(string value) {
      if (base.Validate(value)) {
        int outValue = 0;
        return int.TryParse(value, out outValue);
      }
      else
        return false;
    }
  }
}
