/*
 * Holds a SharePoint choice field's allowed options with one selected value, and refuses any
 * selection not among them. It can be built empty, from a field's options, or from options plus a
 * first selection, and converts implicitly to the selected string.
 */
using System;
using System.Collections.Generic;
using Microsoft.SharePoint;
using System.Collections.Specialized;

namespace SPaDevToolkit
{
    [Serializable]
    public class SPaChoiceFieldValue
    {
        private List<string> _Choices;
        private string _Value;

        public SPaChoiceFieldValue()
        {
            _Choices = new List<string>();
        }

        internal SPaChoiceFieldValue(SPFieldChoice choiceField)
            : this()
        {
            foreach (string strChoice in ((SPFieldMultiChoice)choiceField).Choices)
            {
                _Choices.Add(strChoice);
            }
        }

        internal SPaChoiceFieldValue(SPFieldChoice choiceField, string value) : this(((SPFieldMultiChoice)choiceField).Choices, value)
        {
        }

        internal SPaChoiceFieldValue(StringCollection choices, string value)
        {
            _Choices = new List<string>();

            // With null choices the list stays empty and Value stays null; otherwise the first
            // value must be one of the options, or ArgumentOutOfRangeException is thrown.
            if (choices != null)
            {
                foreach (string strChoice in choices)
                {
                    _Choices.Add(strChoice);
                }

                Value = value;
            }
        }

        public List<string> Choices
        {
            set { _Choices = value; }
            get { return _Choices; }
        }

        public string Value
        {
            get { return _Value; }
            set
            {
                // The match is an exact, case-sensitive string comparison, and replacing Choices
                // later does not recheck a value already set.
                if (_Choices.Contains(value))
                    _Value = value;
                else
                    throw new ArgumentOutOfRangeException("Invalid choice value");
            }
        }

        public static implicit operator string(SPaChoiceFieldValue value)
        {
            if (value == null) return null;

            return value._Value;
        }
    }
}
