using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// StorageObjectIdProvider object.
	/// </summary>
	public class StorageObjectIdProvider
	{
		/// <summary>
		/// The ObjectID counter.
		/// </summary>
		private static UInt64 mObjectIDCounter;

		/// <summary>
		/// Gets the CurrentObjectIDCounter.
		/// </summary>
		public static UInt64 CurrentObjectIDCounter
		{
			get { return mObjectIDCounter; }
		}

		/// <summary>
		/// Gets the AcquireObjectID of ulong type.
		/// </summary>
		/// <returns>The AcquireObjectID of ulong type.</returns>
		public static UInt64 AcquireObjectID()
		{
			// The counter is static and shared across the process. UInt64.MaxValue itself is never
			// handed out, so at most MaxValue IDs can be issued.
			if (mObjectIDCounter == UInt64.MaxValue)
			{
				throw new Exception();
			}

			// The ID returned is the value before the increment. Starting from 0, the first call
			// returns 0; with the counter at 5, a call returns 5 and leaves 6.
			UInt64 AcquireObjectIDResult = mObjectIDCounter;

			++mObjectIDCounter;

			return AcquireObjectIDResult;
		}
	}
}
