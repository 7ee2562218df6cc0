/*
 * Parameter validators for whole numbers. The first accepts a string that passes the base check
 * and parses as a long. The range subclass further requires the number to lie between MinValue and
 * MaxValue, inclusive.
 */
namespace SPaDevToolkit.StsAdm.Validators
{
	public class SPaLongValidatorAttribute : SPaParameterValidatorAttribute
	{
		public SPaLongValidatorAttribute()
		{
		}

		public override bool Validate(string value)
		{
			if (base.Validate(value))
			{
				long v;
				return long.TryParse(value, out v);
			}
			else
				return false;
		}
	}

	public class SPaLongRangeValidatorAttribute : SPaLongValidatorAttribute
	{
		private long _MinValue;
		private long _MaxValue;

		public SPaLongRangeValidatorAttribute(long minValue, long maxValue)
		{
			_MinValue = minValue;
			_MaxValue = maxValue;
		}

		public long MinValue
		{
			get { return _MinValue; }
			set { _MinValue = value; }
		}

		public long MaxValue
		{
			get { return _MaxValue; }
			set { _MaxValue = value; }
		}

		public override bool Validate(string value)
		{
			if (base.Validate(value))
			{
				// With bounds (1, 10), "10" passes and "11" fails. "abc" already fails in the base
				// check, so long.Parse never sees it.
				return (long.Parse(value) >= _MinValue && (long.Parse(value) <= _MaxValue));
			}
			else
			{
				return false;
			}
		}
	}
}
