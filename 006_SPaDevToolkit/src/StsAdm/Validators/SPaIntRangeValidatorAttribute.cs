/*
 * Validator for integers within an inclusive range.
 */
namespace SPaDevToolkit.StsAdm.Validators
{
  public class SPaIntRangeValidatorAttribute : SPaIntValidatorAttribute
  {
    #region Fields (2)

    private int _MinValue;
    private int _MaxValue;

    #endregion Fields 

    #region Constructors (1)

    public SPaIntRangeValidatorAttribute(int minValue, int maxValue)
    {
      _MinValue = minValue;
      _MaxValue = maxValue;
    }

    #endregion Constructors

    #region Properties (2)

    public int MinValue
    {
      get { return _MinValue; }
      set { _MinValue = value; }
    }

    public int MaxValue
    {
      get { return _MaxValue; }
      set { _MaxValue = value; }

    }

    #endregion Properties 

    #region Methods (1)

    public override bool Validate(string value)
    {
      if (base.Validate(value))
      {
        // Both ends are inclusive. With 1 and 10, "1" and "10" pass, and "0" and "11" fail.
        return int.Parse(value) >= _MinValue && !(int.Parse(value) > _MaxValue);
      }
      else
        return false;
    }

    #endregion Methods 
  }
}
