/*
 * Attribute for properties that gives each a command-line alias string, fixed by the constructor
 * and read through Alias.
 */
using System;

namespace Autodesk.Catalyst.Components.Framework.Utilities
{
	[AttributeUsage(System.AttributeTargets.Property)]  
	public class CommandLineAliasAttribute : System.Attribute  
	{
		protected string m_Alias="";  
		
		public string Alias
		{
			get { return m_Alias; }
		}
		
		//Constructor  
		public CommandLineAliasAttribute(string alias)  
		{
			m_Alias = alias;
		}
	}
}
