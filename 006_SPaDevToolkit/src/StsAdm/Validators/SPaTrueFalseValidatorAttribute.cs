/*
 * Accepts a parameter value only when the inherited not-null-or-empty check passes and it is
 * "true" or "false" in any letter case, or exactly "0" or "1".
 */
using System;

namespace SPaDevToolkit.StsAdm.Validators
{
    public class SPaTrueFalseValidatorAttribute : SPaNotNullOrEmptyValidatorAttribute
    {
        public SPaTrueFalseValidatorAttribute()
            : base()
        {
        }

        public override bool Validate(string value)
        {
            // Only those four spellings pass, so " 1" with a space, "yes" or "2" is refused.
            if (base.Validate(value))
            {
                // Check to see antoher boolean representation was given
                if (value.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    return true;
                else if (value.Equals("false", StringComparison.InvariantCultureIgnoreCase))
                    return true;
                else if (value == "0" || value == "1")
                    return true;
                else
                    return false;
            }
            else
                return false;
        }
    }
}
