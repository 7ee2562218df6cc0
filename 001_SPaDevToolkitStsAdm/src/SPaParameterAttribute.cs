/*
 * Describes one command parameter on a string property: its command-line name, whether it is
 * required or a flag, a default and help text. The constructor makes a parameter required and not
 * a flag unless the named properties set otherwise, and AllowMultiple=false limits each property
 * to one.
 */
using System;

namespace SPaDevToolkit.StsAdm
{
    [AttributeUsage(AttributeTargets.Property,AllowMultiple=false)]
    public class SPaParameterAttribute : Attribute
    {
        private bool _IsRequired;
        private string _DefaultValue;
        private bool _IsFlag = false;
        private bool _EnteredByUser = false;
        private string _Name = string.Empty;
        private string _DisplayName = string.Empty;
        private string _HelpMessage = string.Empty;

        public SPaParameterAttribute(string name) 
        { 
                    
            _IsFlag = false;
            _IsRequired = true;
            _Name = name;
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        public string HelpMessage
        {
            get { return _HelpMessage; }
            set { _HelpMessage = value; }
        }
        public bool IsRequired
        {
            get { return _IsRequired; }
            set { _IsRequired = value; }
        }
        public string DefaultValue
        {
            get { return _DefaultValue; }
            set { _DefaultValue = value; }
        }
        public bool IsFlag
        {
            get { return _IsFlag; }
            set { _IsFlag = value; }
        }
        /// <summary>
        /// Written by SetParameters on each run and read during validation, so a value given in the
        /// declaration is overwritten.
        /// </summary>
        public bool EnteredByUser
        {
            get { return _EnteredByUser; }
            set { _EnteredByUser = value; }
        }

    }
}
