using System.Diagnostics;

namespace Autodesk.Catalyst.Components.Core.Metrics
{
	/// <summary>
	/// One measured value of a category; it changes only while its category is enabled.
	/// </summary>
	public abstract class PerformanceCounter
	{
		// No member is named Category: the counters' own classes name their category class so.
		private readonly PerformanceCategory mCategory;
		private readonly string mName;
		private readonly string mDescription;
		protected double mValue;

		protected PerformanceCounter(PerformanceCategory category, string name, string description)
		{
			mCategory = category;
			mName = name;
			mDescription = description;
		}

		public double Value
		{
			get { return mValue; }
		}

		protected bool Recording
		{
			get { return mCategory == null || mCategory.Enabled; }
		}
	}

	/// <summary>
	/// A count that only grows.
	/// </summary>
	public class PerformanceCounterCumulativeNumber : PerformanceCounter
	{
		public PerformanceCounterCumulativeNumber(PerformanceCategory category, string name, string description)
			: base(category, name, description)
		{
		}

		public void Increment()
		{
			if (Recording)
				mValue++;
		}
	}

	/// <summary>
	/// The number of events per second since the last reset.
	/// </summary>
	public class PerformanceCounterRate : PerformanceCounter
	{
		private long mCount;
		private readonly Stopwatch mClock = Stopwatch.StartNew();

		public PerformanceCounterRate(PerformanceCategory category, string name, string description)
			: base(category, name, description)
		{
		}

		public void Increment()
		{
			if (!Recording)
				return;
			mCount++;
			double seconds = mClock.Elapsed.TotalSeconds;
			mValue = seconds > 0 ? mCount / seconds : 0;
		}
	}

	/// <summary>
	/// The seconds between the last Start and Stop.
	/// </summary>
	public class PerformanceCounterDuration : PerformanceCounter
	{
		private readonly Stopwatch mClock = new Stopwatch();

		public PerformanceCounterDuration(PerformanceCategory category, string name, string description)
			: base(category, name, description)
		{
		}

		public void Start()
		{
			mClock.Restart();
		}

		public virtual void Stop()
		{
			mClock.Stop();
			if (Recording)
				mValue = mClock.Elapsed.TotalSeconds;
		}
	}

	/// <summary>
	/// The seconds of all Start to Stop spans added up.
	/// </summary>
	public class PerformanceCounterAccumulatedDuration : PerformanceCounter
	{
		private readonly Stopwatch mClock = new Stopwatch();

		public PerformanceCounterAccumulatedDuration(PerformanceCategory category, string name, string description)
			: base(category, name, description)
		{
		}

		public void Start()
		{
			mClock.Restart();
		}

		public void Stop()
		{
			mClock.Stop();
			if (Recording)
				mValue += mClock.Elapsed.TotalSeconds;
		}
	}
}
