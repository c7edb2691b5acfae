using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Core.Metrics
{
	/// <summary>
	/// A named group of performance counters. Its counters are added by PopulateCounters on the
	/// first Enable; while disabled the counters record nothing.
	/// </summary>
	public abstract class PerformanceCategory
	{
		protected List<PerformanceCounter> mPerformanceCounters = new List<PerformanceCounter>();
		private readonly string mName;
		private readonly string mDescription;
		private bool mEnabled;
		private bool mPopulated;

		protected PerformanceCategory(string name, string description)
		{
			mName = name;
			mDescription = description;
		}

		public string Name
		{
			get { return mName; }
		}

		public string Description
		{
			get { return mDescription; }
		}

		public bool Enabled
		{
			get { return mEnabled; }
		}

		public abstract void PopulateCounters();

		protected void Add(PerformanceCounter counter)
		{
			if (!mPerformanceCounters.Contains(counter))
				mPerformanceCounters.Add(counter);
		}

		public void Enable()
		{
			if (!mPopulated)
			{
				mPopulated = true;
				PopulateCounters();
			}
			mEnabled = true;
		}

		public void Disable()
		{
			mEnabled = false;
		}
	}
}
