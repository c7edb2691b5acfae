using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    /// <summary>
    /// Reads a command line into an object: each property marked with CommandLineSwitch is a
    /// switch ("/Name", "-Name", "/Name:value" or "/Name=value", the name or one of its
    /// CommandLineAlias names, in any case); a switch of a Boolean property given without a value
    /// sets it. The other arguments are the parameters, in order.
    /// </summary>
    public class CommandLineParser
    {
        /// <summary>
        /// A switch of the target object, and the value it was given.
        /// </summary>
        public class SwitchInfo
        {
            private PropertyInfo mProperty;
            private object mTarget;
            private string mName;
            private string mDescription;
            private List<string> mAliases = new List<string>();

            internal SwitchInfo(object target, PropertyInfo property, CommandLineSwitchAttribute switchAttribute)
            {
                mTarget = target;
                mProperty = property;
                mName = switchAttribute.Name;
                mDescription = switchAttribute.Description;
                foreach (CommandLineAliasAttribute alias in property.GetCustomAttributes(typeof(CommandLineAliasAttribute), true))
                {
                    mAliases.Add(alias.Alias);
                }
            }

            public string Name
            {
                get { return mName; }
            }

            public string Description
            {
                get { return mDescription; }
            }

            public string[] Aliases
            {
                get { return mAliases.ToArray(); }
            }

            public Type Type
            {
                get { return mProperty.PropertyType; }
            }

            /// <summary>
            /// The value given on the command line; null when the switch was not given.
            /// </summary>
            public object InternalValue { get; internal set; }

            /// <summary>
            /// The value of the property.
            /// </summary>
            public object Value
            {
                get { return mProperty.GetValue(mTarget, null); }
            }

            internal bool Matches(string name)
            {
                if (string.Equals(name, mName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                return mAliases.Exists(alias => string.Equals(alias, name, StringComparison.OrdinalIgnoreCase));
            }

            internal bool Apply(string value)
            {
                object converted;
                if (value == null)
                {
                    if (Type != typeof(bool))
                    {
                        return false;
                    }
                    converted = true;
                }
                else
                {
                    try
                    {
                        converted = TypeDescriptor.GetConverter(Type).ConvertFromInvariantString(value);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                mProperty.SetValue(mTarget, converted, null);
                InternalValue = converted;
                return true;
            }
        }

        // A switch is "/" or "-" followed by a plain name, then maybe ":value" or "=value"; a
        // path such as "/folder/file.nov" is not one.
        private static readonly Regex SwitchPattern = new Regex(@"^[/-](?<name>[A-Za-z_?][A-Za-z0-9_?]*)([:=](?<value>.*))?$");

        private string mCommandLine;
        private object mTarget;
        private SwitchInfo[] mSwitches;
        private string[] mParameters = new string[0];

        public CommandLineParser()
        {
        }

        public CommandLineParser(string commandLine, object target)
        {
            mCommandLine = commandLine;
            mTarget = target;
        }

        /// <summary>
        /// The switches of the target; null before a parse.
        /// </summary>
        public SwitchInfo[] Switches
        {
            get { return mSwitches; }
        }

        /// <summary>
        /// The program's own path (the first argument of its command line).
        /// </summary>
        public string ApplicationName
        {
            get
            {
                string[] args = Environment.GetCommandLineArgs();
                return args.Length > 0 ? args[0] : string.Empty;
            }
        }

        /// <summary>
        /// The arguments that are not switches.
        /// </summary>
        public string[] Parameters
        {
            get { return mParameters; }
        }

        /// <summary>
        /// Parses the command line given to the constructor.
        /// </summary>
        public bool Parse()
        {
            return Parse(Split(mCommandLine ?? string.Empty), mTarget);
        }

        /// <summary>
        /// Sets the target's switches from a whole command line, the program first (as
        /// Environment.GetCommandLineArgs gives it; the program is not a parameter); false when
        /// an argument names no switch of the target or a value does not fit its switch.
        /// </summary>
        public bool Parse(string[] args, object target)
        {
            mTarget = target;
            List<SwitchInfo> switches = new List<SwitchInfo>();
            foreach (PropertyInfo property in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                foreach (CommandLineSwitchAttribute switchAttribute in property.GetCustomAttributes(typeof(CommandLineSwitchAttribute), true))
                {
                    switches.Add(new SwitchInfo(target, property, switchAttribute));
                }
            }
            mSwitches = switches.ToArray();

            bool valid = true;
            List<string> parameters = new List<string>();
            args = args ?? new string[0];
            for (int i = 1; i < args.Length; i++)
            {
                string arg = args[i];
                Match match = SwitchPattern.Match(arg);
                if (!match.Success)
                {
                    parameters.Add(arg);
                    continue;
                }
                string name = match.Groups["name"].Value;
                string value = match.Groups["value"].Success ? match.Groups["value"].Value : null;
                SwitchInfo info = switches.Find(s => s.Matches(name));
                if (info == null || !info.Apply(value))
                {
                    valid = false;
                }
            }
            mParameters = parameters.ToArray();
            return valid;
        }

        /// <summary>
        /// Splits a command line at spaces outside double quotes; the quotes are removed.
        /// </summary>
        private static string[] Split(string commandLine)
        {
            List<string> args = new List<string>();
            foreach (Match match in Regex.Matches(commandLine, "\"(?<a>[^\"]*)\"|(?<a>[^\\s\"]+)"))
            {
                args.Add(match.Groups["a"].Value);
            }
            return args.ToArray();
        }
    }
}
