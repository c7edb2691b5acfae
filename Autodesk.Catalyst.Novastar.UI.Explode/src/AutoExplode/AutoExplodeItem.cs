/*
 * Wraps one component instance at a given object path so it can be moved out during an automatic
 * explode. The constructor records the instance's visibility and transform. Candidate world-space
 * directions are derived from the instance's axes or from its circular arc edges. Per-direction
 * occlusion links with other items are kept in two mirrored tables: RecordOcclusions fills both
 * sides, and Explode hides the item and removes it from every table it appears in. Move sets the
 * Transform trait from the stored direction, distance and a factor, always relative to the
 * transform captured at construction.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.Novastar.Components.Documents.ObjectTypes;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
	public class AutoExplodeItem
	{
		#region Constructor

		/// <summary>
		/// AutoExplodeItem
		/// </summary>
		/// <param name="pathObject"></param>
		/// <param name="serial"> this is used to keep the positions of items order unchanged</param>
		public AutoExplodeItem(PathedObject pathObject, int serial)
		{
			mPathedObject = pathObject;
			// The pathed object must hold a ComponentInstance; otherwise the cast yields null and
			// the trait reads below throw.
			mComponentInstance = mPathedObject.Object as ComponentInstance;
			mSerialInParent = serial;

			mVisible = (bool)mComponentInstance.GetTraitValue(ComponentInstanceTraitName.Visibility, mPathedObject);
			// Captured once, so Move and Revert always start from this matrix and repeated Move
			// calls do not build on each other.
			mOriginalTransform = (Matrix3d)mComponentInstance.GetTraitValue(ComponentInstanceTraitName.Transform, mPathedObject);
		}

		#endregion

		#region Public

		public ICollection<AutoExplodeItem> ItemsOnTheSameLayer
		{
			get { return mItemsOnTheSameLayer; }
			set { mItemsOnTheSameLayer = value; }
		}

		/// <summary>
		/// For each direction ID, the items that block this one in that direction, each with a
		/// double value. It is created on first access, so the getter never returns null, even
		/// after RemoveOcclusions clears it.
		/// </summary>
		public Dictionary<int, BlockedTableEntry> BlockedTable
		{
			get
			{
				if (mBlockedTable == null)
				{
					mBlockedTable = new Dictionary<int, BlockedTableEntry>();
				}
				return mBlockedTable;
			}
		}

		/// <summary>
		/// The inverse of BlockedTable: for each direction ID, the set of items that this one
		/// blocks. RecordOcclusions keeps the two tables mirrored across items.
		/// </summary>
		public Dictionary<int, Set<AutoExplodeItem>> BlockingTable
		{
			get
			{
				if (mBlockingTable == null)
				{
					mBlockingTable = new Dictionary<int, Set<AutoExplodeItem>>();
				}
				return mBlockingTable;
			}
		}

		/// <summary>
		/// The Bounds3D is built on first use and then reused for every later call.
		/// </summary>
		internal Bounds3D PathToWorldBoundingStructure
		{
			get
			{
				if (mBounds3D == null)
				{
					mBounds3D = new Bounds3D(mPathedObject, Bounds3DType.ObjectPathToWorldBoundingBox);
				}
				return mBounds3D;
			}
		}

		public Vector3d MovingOutDirection
		{
			get
			{
				return mMovingOutDirection;
			}
			set
			{
				mMovingOutDirection = value;
			}
		}

		public double MovingOutDistance
		{
			get
			{
				return mMovingOutDistance;
			}
			set
			{
				mMovingOutDistance = value;
			}
		}

		/// <summary>
		/// The Transform from ObjectPath to World
		/// </summary>
		public Matrix3d TransformFromObjectPathToWorld
		{
			get
			{
				// Recomputed from the path on every access; nothing is cached.
				return PathedObjectUtility.CalculateTransformFromObjectPathToWorld(mPathedObject);
			}
		}

		/// <summary>
		/// The Transform from Object to World
		/// </summary>
		public Matrix3d TransformFromObjectToWorld
		{
			get
			{
				return PathedObjectUtility.CalculateTransformFromObjectToWorld(mPathedObject);
			}
		}

		public int SerialInParent
		{
			get { return mSerialInParent; }
		}

		/// <summary>
		/// Visible in Axis Explode, This Visible Statement does not change Visibility Of ComponentInstance
		/// </summary>
		public bool Visible
		{
			get { return mVisible; }
			set
			{
				// Only an actual change is pushed to the scene, so setting the same value again
				// does nothing.
				if (value != mVisible)
				{
					mVisible = value;
					ExplodeUtility.SetVisibleForInstance(mPathedObject, value);
				}
			}
		}

		public Node Node
		{
			// Null when the instance's graphics cache is not a Node.
			get { return mComponentInstance.GraphicsCache as Node; }
		}

		public IList<int> MainDirections
		{
			get { return mMainDirections; }
		}

		public Dictionary<int, double> MainDirectionsWithItemPriority
		{
			get { return mMainDirectionsWithPriority; }
		}

		public IList<int> OptionalDirections
		{
			get { return mOptionalDirections; }
		}

		public ComponentInstance ComponentInstance
		{
			get { return mComponentInstance; }
		}

		/// <summary>
		/// Replaces this item's blockers for one direction and mirrors the change in each blocker's
		/// BlockingTable. Example: A.RecordOcclusions(3, {B: 1.5}) leaves A.BlockedTable[3] holding
		/// B with 1.5 and B.BlockingTable[3] containing A. An empty blockingGroup leaves an empty
		/// entry.
		/// </summary>
		public void RecordOcclusions(int directionID, Dictionary<AutoExplodeItem, double> blockingGroup)
		{
			BlockedTableEntry occlusionGroup = null;

			if (BlockedTable.TryGetValue(directionID, out occlusionGroup) && null != occlusionGroup)
			{
				foreach (var pair in occlusionGroup.BlockingItems)
				{
					// Old blockers are unlinked before the entry is cleared. This relies on the
					// mirror rule: each old blocker must already have a set for this direction, or
					// the indexer throws.
					pair.Key.BlockingTable[directionID].Remove(this);
				}
				occlusionGroup.Clear();
			}
			else
			{
				occlusionGroup = new BlockedTableEntry(new Dictionary<AutoExplodeItem, double>());
				BlockedTable.Add(directionID, occlusionGroup);
			}

			foreach (var pair in blockingGroup)
			{
				var thatItem = pair.Key;
				occlusionGroup.Add(thatItem, pair.Value);

				// The set is created on demand, because RemoveOcclusions deletes sets once they
				// are empty.
				if (!thatItem.BlockingTable.ContainsKey(directionID))
				{
					thatItem.BlockingTable.Add(directionID, new Set<AutoExplodeItem>());
				}

				thatItem.BlockingTable[directionID].Add(this);
			}
		}

		public bool IsBlocked(int directionID)
		{
			BlockedTableEntry outValue = null;
			// Reading BlockedTable creates an empty table if none exists. A direction with no
			// entry counts as not blocked.
			if (null != BlockedTable && BlockedTable.TryGetValue(directionID, out outValue)
				&& null != outValue && outValue.IsBlocked)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// This function is not related to Move(double factor) in any ways, Move() is for rendering,
		/// and Explode is to change visibility of this AutoExplodeItem
		/// This function is used to delete occlusion info. after this item are removed from selection set
		/// </summary>
		/// <param name="direction">the optimum direction for this item</param>
		public void Explode(Vector3d direction)
		{
			// The order is hide, unlink, then drop the direction lists. After this,
			// MainDirections, MainDirectionsWithItemPriority, OptionalDirections and
			// ItemsOnTheSameLayer return null.
			MovingOutDirection = direction;
			Visible = false;
			RemoveOcclusions();

			// release space
			mMainDirections = null;
			mMainDirectionsWithPriority = null;
			mOptionalDirections = null;
			mItemsOnTheSameLayer = null;
		}

		/// <summary>
		/// Unlinks this item from every other item's tables and then discards its own two tables.
		/// The getters recreate them empty on the next access.
		/// </summary>
		private void RemoveOcclusions()
		{
			// remove this item from the BlockedTable of all the items blocked by it
			foreach (var directionSetPair in BlockingTable)
			{
				int id = directionSetPair.Key;
				foreach (var item in directionSetPair.Value)
				{
					BlockedTableEntry group = null;
					if (item.BlockedTable.TryGetValue(id, out group) && null != group)
					{
						// Entries in the other items' BlockedTable stay in place even when this
						// removal leaves them empty.
						group.Remove(this);
					}
				}
			}

			// remove this item from the BlockingTable of all the items blocking it
			foreach (var directionGroupPair in BlockedTable)
			{
				int id = directionGroupPair.Key;
				foreach (var itemAndTransform in directionGroupPair.Value.BlockingItems)
				{
					var item = itemAndTransform.Key;
					item.BlockingTable[id].Remove(this);

					// An empty blocking set is removed so that the direction key disappears.
					// RecordOcclusions recreates the set when it is needed.
					if (0 == item.BlockingTable[id].Count)
					{
						item.BlockingTable.Remove(id);
					}
				}
			}
			mBlockedTable = null;
			mBlockingTable = null;
		}

		public int GetTriangleNumber()
		{
			return GetTriangleNum(mComponentInstance);
		}

		/// <summary>
		/// Counts triangles recursively. A part sums PrimitiveCount over every ITriangleMesh of
		/// every body; other meshes add nothing. Any other definition type sums its referenced
		/// child instances. Example: an assembly of two parts with 100 and 250 triangles gives 350.
		/// </summary>
		static private int GetTriangleNum(ComponentInstance instance)
		{
			if (instance.Child.Type == Names.ComponentDefinitions.Part)
			{
				int num = 0;
				foreach (Body body in instance.Child.Bodies)
				{
					foreach (Mesh mesh in body.MeshAndFaceEnumerator)
					{
						ITriangleMesh triangleMesh = mesh as ITriangleMesh;
						if (null != triangleMesh)
						{
							num += triangleMesh.PrimitiveCount;
						}
					}
				}
				return num;
			}
			else
			{
				int num = 0;
				foreach (var childInstance in instance.Child.ReferencedComponentInstances)
				{
					num += GetTriangleNum(childInstance);
				}
				return num;
			}
		}

		/// <summary>
		/// For each direction, takes the largest value of -(d·p) over the bounding box corners p,
		/// measured from the world origin. Example: with d = (1,0,0) and corners at x = 2 and x = 5
		/// the values are -2 and -5, so the result is -2. Equal direction vectors share a single
		/// key.
		/// </summary>
		private Dictionary<Vector3d, double> GetMaxLength(IList<Vector3d> directions, AutoExplodeItem item)
		{
			Dictionary<Vector3d, double> maxLength = new Dictionary<Vector3d, double>();
			foreach (var point in item.PathToWorldBoundingStructure.Corners)
			{
				foreach (var direction in directions)
				{
					double value = -(direction.dotProduct(point - Point3d.kOrigin));
					double old = -1;
					// The -1 start value is never compared: TryGetValue overwrites it, and a
					// missing key stores the first value directly.
					if (!maxLength.TryGetValue(direction, out old) || value > old)
					{
						maxLength[direction] = value;
					}
				}
			}
			return maxLength;
		}

		/// <summary>
		/// The first dictionary is main directions with their corresponding maximal moving distance.
		///
		/// The second array is used to store the optional directions. This directions will be assigned to the AutoExplodeItem which
		/// has no available option for the main directions. then this Item will take the first optional direction and after this
		/// assignment, this direction will also be removed from pool.
		/// </summary>
		/// <param name="mainDirections"> mainDirections is a dictionary, has direction and its corresponding max length</param>
		/// <param name="optionalDirections"></param>
		public void GetAllCandidateDirections(out Dictionary<Vector3d, double> mainDirections, out IList<Vector3d> optionalDirections)
		{
			IList<Vector3d> mainSelection = new List<Vector3d>();
			optionalDirections = new List<Vector3d>();

			// Assemblies always get the six signed axes of the object-to-world transform, each
			// paired with its GetMaxLength value.
			if (ComponentInstance.Child.Type == Names.ComponentDefinitions.Assembly)
			{
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(1, 0, 0));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(0, 1, 0));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(0, 0, 1));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(-1, 0, 0));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(0, -1, 0));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(0, 0, -1));

				mainDirections = GetMaxLength(mainSelection, this);
				return;
			}

			bool noMainDirection = false;
			Vector3d? first = null;
			foreach (var body in ComponentInstance.Child.Bodies)
			{
				foreach (var edge in body.LineAndEdgeEnumerator)
				{
					var curve = edge.Curve as CircArc3d;
					// Only circular arc edges whose parameter interval has length of at least 3.1
					// are considered. Their normals decide whether the part has one dominant axis.
					if (null != curve && curve.interval.length >= 3.1)
					{
						if (!first.HasValue)
						{
							first = curve.normal;
						}
						else
						{
							// Normals agree when |dot| > 0.99, which accepts both parallel and
							// opposite normals. A single disagreement sets the flag.
							if (Math.Abs(first.Value.dotProduct(curve.normal)) <= 0.99)
							{
								noMainDirection = true;
								// The break leaves only the edge loop. Later bodies are still
								// scanned, but nothing resets the flag.
								break;
							}
						}
					}
				}
			}

			// With no qualifying arc, or with arcs that disagree, the part falls back to the six
			// transformed axes and gets no optional directions.
			if (noMainDirection || !first.HasValue)
			{
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(1, 0, 0));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(0, 1, 0));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(0, 0, 1));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(-1, 0, 0));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(0, -1, 0));
				mainSelection.Add(TransformFromObjectToWorld * new Vector3d(0, 0, -1));

				mainDirections = GetMaxLength(mainSelection, this);
				return;
			}

			// The shared arc normal is in object space. It and its opposite are mapped to world as
			// the two main directions; these vectors are not normalized.
			mainSelection.Add(TransformFromObjectToWorld * first.Value);
			mainSelection.Add(TransformFromObjectToWorld * -first.Value);
			mainDirections = GetMaxLength(mainSelection, this);
			// x is chosen so that it is not nearly parallel to the normal, which keeps the cross
			// product below away from zero.
			Vector3d x = Math.Abs(first.Value.dotProduct(Vector3d.kAxisX)) > 0.99 ? Vector3d.kAxisY : Vector3d.kAxisX;
			// (f × x) × f is x with its component along f removed, which puts z perpendicular to
			// the arc normal f. x is the X axis, or the Y axis when f lies along X. Example:
			// f = (0,0,1) gives z = (1,0,0).
			Vector3d z = first.Value.crossProduct(x).normal().crossProduct(first.Value).normal();
			// The six transformed axes become optional directions, ordered by their dot product
			// with z under the InverseOrder comparer.
			var queue = new PriorityQueue<double, Vector3d>(new InverseOrder<double>());
			Vector3d value = TransformFromObjectToWorld * new Vector3d(1, 0, 0);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(0, 1, 0);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(0, 0, 1);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(-1, 0, 0);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(0, -1, 0);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(0, 0, -1);
			queue.Enqueue(value.dotProduct(z), value);

			optionalDirections = queue.ConvertToMultiSortedList();
		}

		/// <summary>
		/// Makes the same choice of directions as the other overload, but returns main directions
		/// as unit vectors without distances. In the arc case the optional directions are still not
		/// normalized.
		/// </summary>
		public void GetAllCandidateDirections(out IList<Vector3d> mainDirections, out IList<Vector3d> optionalDirections)
		{
			mainDirections = new List<Vector3d>();
			optionalDirections = new List<Vector3d>();

			if (ComponentInstance.Child.Type == Names.ComponentDefinitions.Assembly)
			{
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(1, 0, 0)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(0, 1, 0)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(0, 0, 1)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(-1, 0, 0)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(0, -1, 0)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(0, 0, -1)).normal());
				return;
			}

			bool noMainDirection = false;
			Vector3d? first = null;
			foreach (var body in ComponentInstance.Child.Bodies)
			{
				foreach (var edge in body.LineAndEdgeEnumerator)
				{
					var curve = edge.Curve as CircArc3d;
					if (null != curve && curve.interval.length >= 3.1)
					{
						if (!first.HasValue)
						{
							first = curve.normal;
						}
						else
						{
							if (Math.Abs(first.Value.dotProduct(curve.normal)) <= 0.99)
							{
								noMainDirection = true;
								break;
							}
						}
					}
				}
			}

			if (noMainDirection || !first.HasValue)
			{
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(1, 0, 0)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(0, 1, 0)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(0, 0, 1)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(-1, 0, 0)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(0, -1, 0)).normal());
				mainDirections.Add((TransformFromObjectToWorld * new Vector3d(0, 0, -1)).normal());
				return;
			}

			mainDirections.Add((TransformFromObjectToWorld * first.Value).normal());
			mainDirections.Add((TransformFromObjectToWorld * -first.Value).normal());
			Vector3d x = Math.Abs(first.Value.dotProduct(Vector3d.kAxisX)) > 0.99 ? Vector3d.kAxisY : Vector3d.kAxisX;
			// This is the same perpendicular construction used in the other overload.
			Vector3d z = first.Value.crossProduct(x).normal().crossProduct(first.Value).normal();
			var queue = new PriorityQueue<double, Vector3d>(new InverseOrder<double>());
			Vector3d value = TransformFromObjectToWorld * new Vector3d(1, 0, 0);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(0, 1, 0);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(0, 0, 1);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(-1, 0, 0);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(0, -1, 0);
			queue.Enqueue(value.dotProduct(z), value);
			value = TransformFromObjectToWorld * new Vector3d(0, 0, -1);
			queue.Enqueue(value.dotProduct(z), value);

			optionalDirections = queue.ConvertToMultiSortedList();
		}

		#region Render

		/// <summary>
		/// A factor of 0 restores the captured transform exactly. Any other factor scales the full
		/// offset, so 1 gives the whole MovingOutDistance along MovingOutDirection. Example:
		/// direction (0,0,1), distance 10 and factor 0.5 give a translation of (0,0,5).
		/// </summary>
		public void Move(double factor)
		{
			if (0 == factor)
			{
				mComponentInstance.SetTraitValue(ComponentInstanceTraitName.Transform, mPathedObject, mOriginalTransform);
				return;
			}

			Matrix3d backToWorld = TransformFromObjectPathToWorld;
			Matrix3d tempMatrix = backToWorld;
			tempMatrix.invert();

			Matrix3d move = Matrix3d.Identity;
			Vector3d moveVector = MovingOutDirection * MovingOutDistance * factor;
			move.setTranslation(moveVector);

			// The world-space translation is conjugated by the path-to-world transform so that it
			// acts in the path's frame, and is then combined with the original transform rather
			// than the current one.
			Matrix3d result = tempMatrix * move * backToWorld * mOriginalTransform;

			mComponentInstance.SetTraitValue(ComponentInstanceTraitName.Transform, mPathedObject, result);
		}

		/// <summary>
		/// Has the same effect as Move(0).
		/// </summary>
		public void Revert()
		{
			mComponentInstance.SetTraitValue(ComponentInstanceTraitName.Transform, mPathedObject, mOriginalTransform);
		}

		#endregion

		public override string ToString()
		{
			return mComponentInstance.Name;
		}
		#endregion

		#region Private

		private readonly PathedObject mPathedObject;
		private readonly ComponentInstance mComponentInstance;
		private readonly int mSerialInParent;

		private Bounds3D mBounds3D;
		private double mMovingOutDistance;
		private Vector3d mMovingOutDirection = Vector3d.kZeroVec;
		private bool mVisible = true;
		private Matrix3d mOriginalTransform = Matrix3d.Identity;
		/// <summary>
		/// These hold direction IDs. They start empty and are set to null by Explode.
		/// </summary>
		private IList<int> mMainDirections = new List<int>();
		private Dictionary<int, double> mMainDirectionsWithPriority = new Dictionary<int, double>();
		private IList<int> mOptionalDirections = new List<int>();

		/// <summary>
		/// Stays null until the first access through the property.
		/// </summary>
		private Dictionary<int, BlockedTableEntry> mBlockedTable = null;
		private Dictionary<int, Set<AutoExplodeItem>> mBlockingTable = null;
		private ICollection<AutoExplodeItem> mItemsOnTheSameLayer = null;

		#endregion
	}
}
