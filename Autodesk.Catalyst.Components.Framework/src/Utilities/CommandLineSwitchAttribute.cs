/*
 * Attribute, allowed only on properties, that marks one as a command-line switch with a name and a
 * description, both fixed by the constructor and read-only.
 */
using System;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
	[AttributeUsage(System.AttributeTargets.Property)]  
	public class CommandLineSwitchAttribute : System.Attribute  
	{
		private string m_name="";  
		private string m_description="";  

		public string Name
		{
			get { return m_name; }
		}

		public string Description
		{
			get { return m_description; }
		}

		//Constructor  
		public CommandLineSwitchAttribute(string name, string description)  
		{
			m_name = name;
			m_description = description;
		}
	}
}
