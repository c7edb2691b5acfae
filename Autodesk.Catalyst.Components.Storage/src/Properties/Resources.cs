/*
 * Resource accessor class for the storage assembly. The metrics names and descriptions are fixed
 * strings in static readonly fields, read directly by the metrics Category and counter
 * constructors. The ResourceManager and Culture properties give lazily created access to the
 * assembly's embedded resource set.
 */
namespace Autodesk.Catalyst.Components.Storage.Properties
{
	/// <summary>
	///    A strongly-typed resource class, for looking up localized strings, etc..
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Resources
	{
		/// <summary>
		/// Null until the ResourceManager getter first runs; after that, every call returns this
		/// same instance.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;

		/// <summary>
		/// Stays null unless Culture is set; ResourceManager lookups given a null culture fall back
		/// to the current thread's UI culture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// These values are literals in code rather than resource lookups, so changing a metric's
        /// display text means editing them here. The category and counters read them once, when
        /// their singletons are created.
        /// </summary>
        internal static readonly System.String MetricsCategoryName = "Catalyst Components - Storage";
		internal static readonly System.String MetricsCategoryDescription = "Catalyst metrics specific to storage.";
		internal static readonly System.String MetricsCounterNumberOfActivationsName = "Activations so far";
		internal static readonly System.String MetricsCounterNumberOfActivationsDescription = "How many objects that got activated.";
		internal static readonly System.String MetricsCounterNumberOfHandlesBoundName = "Handles bound so far";
		internal static readonly System.String MetricsCounterNumberOfHandlesBoundDescription = "How many objects got bound to handles.";
		internal static readonly System.String MetricsCounterNumberOfHandlesLoadedName = "Handles loaded so far";
		internal static readonly System.String MetricsCounterNumberOfHandlesLoadedDescription = "How many handles got loaded.";
		internal static readonly System.String MetricsCounterNumberOfZombiesName = "Zombies so far";
		internal static readonly System.String MetricsCounterNumberOfZombiesDescription = "How many objecs were cleaned up (removed as entry points).";
		internal static readonly System.String MetricsCounterTimeSpentActivatingName = "Microseconds  spent activating";
		internal static readonly System.String MetricsCounterTimeSpentActivatingDescription = "How many microseconds spent activating objects from file.";
		internal static readonly System.String MetricsCounterTimeSpentEncodingName = "Microseconds spent encoding";
		internal static readonly System.String MetricsCounterTimeSpentEncodingDescription = "How many microseconds spent encoding objects into file.";
		/// <summary>
		///   Returns the cached ResourceManager instance used by this class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// The manager is built on first use from a base name matching this class's
				// namespace and name, inside the assembly that defines this class, so later calls
				// skip construction.
				if ((global::Autodesk.Catalyst.Components.Storage.Properties.Resources.resourceMan == null))
				{
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Components.Storage.Properties.Resources", typeof(global::Autodesk.Catalyst.Components.Storage.Properties.Resources).Assembly);
					global::Autodesk.Catalyst.Components.Storage.Properties.Resources.resourceMan = temp;
				}
				return global::Autodesk.Catalyst.Components.Storage.Properties.Resources.resourceMan;
			}
		}

		/// <summary>
		///   Overrides the current thread's CurrentUICulture property for all
		///   resource lookups using this strongly typed resource class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return global::Autodesk.Catalyst.Components.Storage.Properties.Resources.resourceCulture;
			}
			// Setting this only stores the culture; nothing here applies it to the thread.
			set
			{
				global::Autodesk.Catalyst.Components.Storage.Properties.Resources.resourceCulture = value;
			}
		}
	}
}
