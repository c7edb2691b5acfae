/*
 * Finds, loads and registers plug-ins and translators from the application's two plug-in folders.
 * A background thread deserializes last run's PlugInCache while the constructor returns, and every
 * load path joins that thread before reading it. Each DLL is either loaded by reflection and
 * scanned for IPlugIn and ITranslator types, or, when its cache entry is valid and marked as
 * delayed, registered from cached metadata without loading. DelayLoad later loads such an assembly
 * and activates its modules. Every assembly seen is recorded in a fresh cache, which Load() saves
 * as the next run's previous cache.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
	/// <summary>
	/// The dictionary is keyed by each plug-in's UniqueIdentifier.
	/// </summary>
	public class PlugIns : Dictionary<string, PlugIn>, IPlugIns, IEnumerable<IPlugIn>, IEnumerable
	{
		private Application mApplication;

		/// <summary>
		/// Lower-cased full paths of assemblies already scanned, so a file reached twice is scanned
		/// only once.
		/// </summary>
		private Set<string> mLoadedAssemblies;

		/// <summary>
		/// Built up during this run and serialized at the end of Load().
		/// </summary>
		private PlugInCache mCurrentCache;

		/// <summary>
		/// Deserialized on mDeserializeThread; it stays null if nothing could be read, and callers
		/// then treat every assembly as uncached.
		/// </summary>
		private PlugInCache mPreviousCache;

		private Thread mDeserializeThread;

		private bool mIsAutomationSupport;

		public Application Application
		{
			get
			{
				return this.mApplication;
			}
		}

		public PlugIns(Application application)
		{
			this.mApplication = application;
			this.mLoadedAssemblies = new Set<string>();
			this.mCurrentCache = new PlugInCache();
			// The thread is handed to the application before it starts, then started at once so
			// deserialization overlaps the rest of startup.
			this.mDeserializeThread = new Thread(new ThreadStart(this.LoadPlugInCacheThread));
			this.mApplication.AddAppThread(this.mDeserializeThread);
			this.mDeserializeThread.Start();
			string environmentVariable = Environment.GetEnvironmentVariable("Automation_Support");
			// Any value other than "0" turns it on, e.g. "1" or "yes"; an unset variable or "0"
			// leaves it off.
			this.mIsAutomationSupport = (environmentVariable != null && environmentVariable != "0");
		}

		internal void Add(PlugIn plugin)
		{
			base.Add(plugin.UniqueIdentifier, plugin);
		}

		internal void LoadPlugInCacheThread()
		{
			if (this.mPreviousCache == null)
			{
				this.mPreviousCache = Autodesk.Catalyst.Components.Core.Utility.Settings.DeserializeUserSettings<PlugInCache>("PlugInCache");
			}
		}

		/// <summary>
		/// Blocks until the cache thread has finished, which makes mPreviousCache safe to read
		/// afterwards.
		/// </summary>
		internal void LoadPlugInCache()
		{
			this.mDeserializeThread.Join();
		}

		internal AssemblyInformation GetCachedAssemblyInformation(FileInfo assemblyLocation)
		{
			this.LoadPlugInCache();
			AssemblyInformation result = null;
			if (this.mPreviousCache != null)
			{
				result = this.mPreviousCache.Query(assemblyLocation);
			}
			return result;
		}

		/// <summary>
		/// Both the general and the platform-specific plug-in folders are scanned; a missing folder
		/// is skipped.
		/// </summary>
		public void Load()
		{
			this.LoadPlugInCache();
			string uniqueIdentifier = Autodesk.Catalyst.Components.Interfaces.Names.Settings.ApplicationSettings.UniqueIdentifier;
			ApplicationSettings applicationSettings = this.Application.Settings[uniqueIdentifier] as ApplicationSettings;
			string[] plugInLocations = new string[]
			{
				applicationSettings.PlugInLocation,
				applicationSettings.PlatformSpecificPluginLocation
			};
			for (int i = 0; i < plugInLocations.Length; i++)
			{
				string name = plugInLocations[i];
				DirectoryInfo directoryInfo = new DirectoryInfo(name);
				if (directoryInfo.Exists)
				{
					FileInfo[] dllNamesForStartup = this.mApplication.GetDllNamesForStartup(directoryInfo);
					for (int j = 0; j < dllNamesForStartup.Length; j++)
					{
						FileInfo assemblyPath = dllNamesForStartup[j];
						if (this.CheckOperationalMode(assemblyPath))
						{
							this.Load(assemblyPath);
						}
					}
				}
			}
			// Saving only what was met in this run means assemblies that have since disappeared
			// drop out of the cache.
			Autodesk.Catalyst.Components.Core.Utility.Settings.SerializeUserSettings<PlugInCache>("PlugInCache", this.mCurrentCache);
		}

		internal void Load(FileInfo assemblyPath)
		{
			if (assemblyPath == null)
			{
				return;
			}
			// The comparison is case-sensitive, so "Foo.DLL" is ignored.
			if (string.Compare(assemblyPath.Extension, ".dll") != 0)
			{
				return;
			}
			// In regular-only mode, a file whose name starts with none of the prefixes is skipped,
			// unless automation support is enabled. E.g. with the prefix list ["Core"],
			// "CoreTools.dll" passes and "Extra.dll" does not.
			if (!this.mIsAutomationSupport && this.mApplication.ServiceManager.ApplicationService.OnlyLoadRegularPlugIns && this.mApplication.ServiceManager.ApplicationService.RegularPlugInsPrefix.Count > 0)
			{
				bool hasRegularPrefix = false;
				foreach (string prefix in this.mApplication.ServiceManager.ApplicationService.RegularPlugInsPrefix)
				{
					if (assemblyPath.Name.StartsWith(prefix))
					{
						hasRegularPrefix = true;
						break;
					}
				}
				if (!hasRegularPrefix)
				{
					return;
				}
			}
			bool loadAssembly = true;
			AssemblyInformation cachedAssemblyInformation = this.GetCachedAssemblyInformation(assemblyPath);
			// With no cache entry or an invalid one, the assembly is loaded outright; a valid
			// entry marked as delayed registers from metadata instead.
			if (cachedAssemblyInformation != null && cachedAssemblyInformation.IsValid())
			{
				loadAssembly = !cachedAssemblyInformation.IsLoadingDelayed();
			}
			if (loadAssembly)
			{
				// Load failures are swallowed, so a bad DLL simply contributes nothing.
				try
				{
					Assembly assembly = Assembly.LoadFile(assemblyPath.FullName);
					if (null != assembly)
					{
						this.Load(assembly);
					}
				}
				catch (Exception)
				{
				}
			}
			else
			{
				this.Load(cachedAssemblyInformation);
			}
		}

		internal void Load(AssemblyInformation assemblyInformation)
		{
			// Guards against registering the same cached assembly twice in one run.
			if (this.mCurrentCache.Contains(assemblyInformation))
			{
				return;
			}
			foreach (PlugInInformation plugInInformation in assemblyInformation.PlugIns)
			{
				PlugIn plugIn = new PlugIn(this.Application, assemblyInformation, plugInInformation);
				// The indexer overwrites any entry with the same identifier instead of throwing as
				// Add would.
				base[plugInInformation.UniqueIdentifier] = plugIn;
			}
			foreach (TranslatorInformation translatorInformation in assemblyInformation.Translators)
			{
				Translator translator = new Translator(this.Application, assemblyInformation, translatorInformation);
				this.Application.Translators[translator.UniqueIdentifier] = translator;
			}
			this.mCurrentCache.Add(assemblyInformation);
		}

		internal void Load(Assembly assembly)
		{
			FileInfo fileInfo = new FileInfo(assembly.Location);
			// The path is lower-cased so paths that differ only in case count as the same file.
			if (!this.mLoadedAssemblies.Contains(fileInfo.FullName.ToLower()))
			{
				AssemblyInformation assemblyInformation = new AssemblyInformation();
				assemblyInformation.Location = assembly.Location;
				assemblyInformation.FullName = assembly.FullName;
				// The write time is stored so the next run can tell whether the cached entry still
				// matches the file.
				assemblyInformation.Modified = fileInfo.LastWriteTime;
				// Fills assemblyInformation with the plug-ins and translators it finds before the
				// information is cached.
				this.Load(assembly, assemblyInformation);
				this.mCurrentCache.Add(assemblyInformation);
				this.mLoadedAssemblies.Add(fileInfo.FullName.ToLower());
			}
		}

		/// <summary>
		/// Returns the modules found in this assembly. Existing entries, such as those registered
		/// from a delayed cache entry, get the real assembly attached instead of being duplicated
		/// and are not recorded in assemblyInfo again.
		/// </summary>
		internal Modules Load(Assembly assembly, AssemblyInformation assemblyInfo)
		{
			Modules modules = new Modules();
			try
			{
				// If GetTypes throws, the outer catch returns an empty Modules.
				Type[] types = assembly.GetTypes();
				for (int i = 0; i < types.Length; i++)
				{
					Type type = types[i];
					// A type that fails, for example in its constructor, is skipped without
					// stopping the scan of the other types.
					try
					{
						Type[] interfaces = type.GetInterfaces();
						for (int j = 0; j < interfaces.Length; j++)
						{
							Type interfaceType = interfaces[j];
							if (typeof(IPlugIn) == interfaceType)
							{
								// Requires a public parameterless constructor.
								IPlugIn plugInDef = Activator.CreateInstance(type) as IPlugIn;
								PlugIn plugIn = null;
								if (base.TryGetValue(plugInDef.UniqueIdentifier, out plugIn))
								{
									plugIn.SetPlugIn(assembly, plugInDef);
								}
								else
								{
									plugIn = new PlugIn(this.Application, assembly, plugInDef);
									this.Add(plugIn);
									PlugInInformation plugInInformation = new PlugInInformation();
									plugInInformation.UniqueIdentifier = plugInDef.UniqueIdentifier;
									if (plugInDef.RegisteredTypeFactories == null)
									{
										// A plug-in without type factories is recorded as having 0
										// registered types.
										plugInInformation.RegisteredTypeCount = 0;
									}
									else
									{
										plugInInformation.RegisteredTypeCount = plugInDef.RegisteredTypeFactories.TotalRegisteredTypes;
									}
									plugInInformation.Flags = plugInDef.Flags;
									assemblyInfo.Add(plugInInformation);
								}
								modules.Add(plugIn);
							}
							if (typeof(ITranslator) == interfaceType)
							{
								ITranslator translatorDef = Activator.CreateInstance(type) as ITranslator;
								Translator translator = null;
								if (this.Application.Translators.TryGetValue(translatorDef.UniqueIdentifier, out translator))
								{
									translator.SetTranslator(assembly, translatorDef);
								}
								else
								{
									translator = new Translator(this.Application, assembly, translatorDef);
									this.Application.Translators.Add(translator);
									TranslatorInformation translatorInformation = new TranslatorInformation();
									translatorInformation.UniqueIdentifier = translatorDef.UniqueIdentifier;
									translatorInformation.FileFilterDescription = translatorDef.FileFilterDescription;
									translatorInformation.FileFilterExtensions = translatorDef.FileFilterExtensions;
									translatorInformation.Capabilities = translatorDef.Capabilities;
									assemblyInfo.Add(translatorInformation);
								}
								modules.Add(translator);
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception)
			{
			}
			return modules;
		}

		/// <summary>
		/// Loads an assembly that was registered from the cache and activates only the modules
		/// found in it by this call.
		/// </summary>
		internal void DelayLoad(AssemblyInformation assemblyInformation)
		{
			Assembly assembly = null;
			try
			{
				assembly = Assembly.LoadFile(assemblyInformation.Location);
			}
			catch (Exception)
			{
			}
			if (null != assembly)
			{
				Modules modules = this.Load(assembly, assemblyInformation);
				foreach (Module module in modules)
				{
					module.Activate();
				}
			}
		}

		public void ActivatePlugIns()
		{
			this.mApplication.WaitForAppThreadsToFinish();
			this.mApplication.FinalModuleActivation();
		}

		/// <summary>
		/// With no operational mode set, every file passes. Otherwise a DLL passes only if its
		/// EnableOperationalModeAttribute lists the current mode, and any error during the check
		/// rejects it.
		/// </summary>
		private bool CheckOperationalMode(FileInfo potentialPlugin)
		{
			if (string.IsNullOrEmpty(this.Application.ApplicationInformation.OperationalMode))
			{
				return true;
			}
			if (string.Compare(potentialPlugin.Extension, ".dll") != 0)
			{
				return false;
			}
			IList<string> list = null;
			try
			{
				string text = string.Empty;
				// A reflection-only load reads the attributes without running the assembly's code.
				// For that reason the attribute type is matched by its full name rather than by
				// type identity.
				Assembly assembly = Assembly.ReflectionOnlyLoadFrom(potentialPlugin.FullName);
				foreach (CustomAttributeData attributeData in CustomAttributeData.GetCustomAttributes(assembly))
				{
					if (attributeData.Constructor.DeclaringType.FullName == typeof(EnableOperationalModeAttribute).FullName)
					{
						text = (string)attributeData.ConstructorArguments[0].Value;
						break;
					}
				}
				// With no such attribute, the empty string is parsed.
				Autodesk.Catalyst.Components.Interfaces.Framework.EnableOperationalModeAttribute.GetOperationalModeFromString(text, out list);
			}
			catch (Exception)
			{
			}
			if (list == null || list.Count == 0)
			{
				return false;
			}
			return list.Contains(this.Application.ApplicationInformation.OperationalMode);
		}

		/// <summary>
		/// Both enumerators walk the dictionary values and yield them as IPlugIn.
		/// </summary>
		IEnumerator<IPlugIn> IEnumerable<IPlugIn>.GetEnumerator()
		{
			return new PlugInsEnumerator(base.Values.GetEnumerator());
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new PlugInsEnumerator(base.Values.GetEnumerator());
		}
	}
}
