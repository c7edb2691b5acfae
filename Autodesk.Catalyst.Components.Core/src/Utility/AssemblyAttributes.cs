using System;

namespace Autodesk.Catalyst.Components.Core.Utility
{
	/// <summary>
	/// Names a content file shipped beside the assembly, which the assembly reads at run time.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AssemblyAssociatedContentFileAttribute : Attribute
	{
		private readonly string mFileName;

		public AssemblyAssociatedContentFileAttribute(string fileName)
		{
			mFileName = fileName;
		}

		public string FileName
		{
			get { return mFileName; }
		}
	}

	/// <summary>
	/// Marks an assembly that holds plug-in services.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class PluginServiceAssemblyAttribute : Attribute
	{
	}
}
