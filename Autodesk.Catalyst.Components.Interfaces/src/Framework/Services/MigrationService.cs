using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Components.Interfaces.Framework.Services
{
	/// <summary>
	/// The migrators the plug-ins register, which bring objects saved by older versions up to
	/// date. Each migrator is enabled when added and runs in the order it was added.
	/// </summary>
	public class MigrationService : Service
	{
		public static Guid MigrationServiceType = new Guid("{5E0F6A52-7C1B-4C52-9B58-1A6F3E27C9D4}");

		private static readonly Guid mUniqueIdentifier = new Guid("{9B3D0C1E-2F47-4A8E-8C55-6D7E0F2A4B19}");

		private Migrators mMigrators = new Migrators(true);

		public override Guid UniqueIdentifier
		{
			get { return mUniqueIdentifier; }
		}

		public override Guid ServiceType
		{
			get { return MigrationServiceType; }
		}

		/// <summary>
		/// The registered migrators, in the order they run.
		/// </summary>
		public Migrators Migrators
		{
			get { return mMigrators; }
		}

		/// <summary>
		/// Runs the migrations objects asked for: only those of enabled (registered) migrators,
		/// in the migrators' order, and for one migrator in the order the objects asked.
		/// </summary>
		public static void Run(IList<KeyValuePair<IStorageObject, Migrator>> required)
		{
			List<KeyValuePair<IStorageObject, Migrator>> toRun = new List<KeyValuePair<IStorageObject, Migrator>>();
			foreach (KeyValuePair<IStorageObject, Migrator> migration in required)
			{
				if (migration.Value != null && migration.Value.MigrationEnabled)
				{
					toRun.Add(migration);
				}
			}

			// A stable sort: List.Sort is not, so the position asked breaks ties.
			List<int> positions = new List<int>();
			for (int i = 0; i < toRun.Count; i++)
			{
				positions.Add(i);
			}
			positions.Sort(delegate(int a, int b)
			{
				int order = toRun[a].Value.MigrationOrder.CompareTo(toRun[b].Value.MigrationOrder);
				return order != 0 ? order : a.CompareTo(b);
			});
			foreach (int position in positions)
			{
				toRun[position].Value.Migrate(toRun[position].Key);
			}
		}
	}
}
