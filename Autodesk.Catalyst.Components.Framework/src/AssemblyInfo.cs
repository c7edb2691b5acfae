using Autodesk.Catalyst.Components.Core.Utility;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Framework")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Autodesk Inc.")]
[assembly: AssemblyProduct("Framework")]
[assembly: AssemblyCopyright("Copyright © Autodesk 2007 version 3.10.0")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion(Autodesk.Catalyst.Components.Framework.PlugIn.Globals.BuildVersion)]
[assembly: AssemblyFileVersion(Autodesk.Catalyst.Components.Framework.PlugIn.Globals.BuildVersion)]
[assembly: ComVisible(false)]
[assembly: AssemblyAssociatedContentFile("AssociatedContent.txt")]
[assembly: PluginServiceAssembly]
