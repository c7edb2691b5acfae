/*
 * Turns a selection of pathed objects into explode items, collects the directions they can move
 * along, and tracks which items have not yet been moved. The constructor runs three steps in a
 * fixed order: it records visible parts, annotations and dimensions outside the selection, then
 * builds one item per usable visible instance, then gives each item direction ids. A direction id
 * is an index into mDirections, and vectors whose dot product exceeds 0.99 share an id. Callers
 * read the prioritized directions and items, then call RemoveItem as each item is moved, which
 * shrinks the per-direction sets and the remaining set.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Model.Attributes;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    /// <summary>
    /// Context of auto-explode.
    /// </summary>
    public class AutoExplodeContext
    {
        #region Constructor/Destructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AutoExplodeContext(IList<PathedObject> targetObject)
        {
            // These collections must exist before BuildCandidateDirections runs below, because it
            // fills them; that method is virtual and is called from this constructor.
            mDirections = new List<Vector3d>();
            mRemainingItems = new Set<AutoExplodeItem>();
            mExplodeItemsAlongDirections = new Dictionary<int, ICollection<AutoExplodeItem>>();


            // BuildCandidateDirections walks AutoExplodeItems, so BuildAutoExplodeItems must run
            // before it; with no usable items it returns and the collections stay empty.
            CollectIrrelevantObjects(targetObject);
            BuildAutoExplodeItems(targetObject);
            BuildCandidateDirections();
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Check if the object is already exploded.
        /// </summary>
        public bool AlreadyExploded
        {
            get { return mAlreadySeparated; }
        }

        /// <summary>
        /// Gets Exploded Items along directions.
        /// </summary>
        public Dictionary<int, ICollection<AutoExplodeItem>> ExplodeItemsAlongDirections
        {
            get { return mExplodeItemsAlongDirections; }
        }

        /// <summary>
        /// Gets all exploded items.
        /// </summary>
        public Dictionary<PathedObject, AutoExplodeItem> AutoExplodeItems
        {
            get { return mAutoExplodeItems; }
        }

        /// <summary>
        /// Gets the counting of remaining items.
        /// </summary>
        public int RemainingItemsCount
        {
            get
            {
                if (mRemainingItems != null)
                    return mRemainingItems.Count;

                return 0;
            }
        }

        /// <summary>
        /// Gets the smallest ID of remaining items.
        /// </summary>
        public int CurrentSmallestID
        {
            get
            {
                // With no remaining items the loop never runs and Int32.MaxValue is returned, so
                // callers can treat that value as "nothing left".
                int id = Int32.MaxValue;

                foreach (var currItem in mRemainingItems)
                {
                    if (currItem.SerialInParent < id)
                        id = currItem.SerialInParent;
                }

                return id;
            }
        }

        /// <summary>
        /// Gets the items with optional directions. 
        /// </summary>
        internal PriorityQueue<int, AutoExplodeItem> ItemsWithOptionalDirections
        {
            get
            {
                // A new queue is built on every access from the current remaining items, keyed by
                // SerialInParent with an InverseOrder comparer; items with no optional directions
                // are left out.
                PriorityQueue<int, AutoExplodeItem> retval =
                    new PriorityQueue<int, AutoExplodeItem>(new InverseOrder<int>());

                foreach (var currItem in mRemainingItems)
                {
                    if (currItem.OptionalDirections.Count > 0)
                        retval.Enqueue(currItem.SerialInParent, currItem);
                }

                return retval;
            }
        }

        /// <summary>
        /// Gets the candidate directions prioritized by the counting of moving items along them.
        /// </summary>
        public IList<int> PrioritizedCandidateDirections
        {
            get
            {
                if (mExplodeItemsAlongDirections == null)
                    return null;

                // Keys are item counts and values are direction ids, so directions are ranked by
                // how many items are registered along them, e.g. id 2 with five items and id 0
                // with three.
                PriorityQueue<int, int> priority = new PriorityQueue<int, int>(new InverseOrder<int>());

                foreach (var keyValuePair in mExplodeItemsAlongDirections)
                {
                    priority.Enqueue(keyValuePair.Value.Count, keyValuePair.Key);
                }

                return priority.ConvertToMultiSortedList();
            }
        }

        /// <summary>
        /// Gets the candidate direction by index.
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>Direction</returns>
        public Vector3d this[int index]
        {
            get
            {
                return mDirections[index];
            }
        }

        /// <summary>
        /// Gets the candidate direction by specific direction.
        /// </summary>
        /// <param name="direction">specific direction</param>
        /// <returns>candidate direction index</returns>
        public int this[Vector3d direction]
        {
            get
            {
                if (mDirections == null)
                    return -1;

                for (int i = 0; i < mDirections.Count; i++)
                {
                    // If both vectors are unit length, 0.99 accepts directions within about 8
                    // degrees of each other. Opposite vectors give about -1, so a direction and
                    // its reverse get separate ids. The first match in list order wins.
                    double result = direction.dotProduct(mDirections[i]);
                    if (result > 0.99)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Gets the remaining items which has not move to a new position.
        /// </summary>
        public Set<AutoExplodeItem> RemainingItems
        {
            get { return mRemainingItems; }
        }
        #endregion

        #region Attributes
        /// <summary>
        /// Keyed by pathed object; BuildAutoExplodeItems fills it and skips duplicate paths.
        /// </summary>
        private Dictionary<PathedObject, AutoExplodeItem> mAutoExplodeItems;
        /// <summary>
        /// Starts true and becomes false as soon as one item's world bounds are not disjoint from
        /// an earlier item's; it never returns to true.
        /// </summary>
        private bool mAlreadySeparated = true;

        private IList<Vector3d> mDirections;
        protected IList<Vector3d> Directions { get { return mDirections; } }

        /// <summary>
        /// Direction id to the items whose main directions include it. RemoveItem deletes entries
        /// whose set becomes empty, so a key can vanish while its index in mDirections stays valid.
        /// </summary>
        private Dictionary<int, ICollection<AutoExplodeItem>> mExplodeItemsAlongDirections;


        private Set<AutoExplodeItem> mRemainingItems;

        /// <summary>
        /// These stay null unless CollectIrrelevantObjects finds something, and
        /// SetIrrelevantObjectsVisibility checks for null before using them.
        /// </summary>
        private IList<PathedObject> mIrrelevantParts = null;
        private IList<Annotation> mAnnotations = null;
        private IList<Dimension> mDimensions = null;
        #endregion

        #region Overridable Protected Method
        /// <summary>
        /// Builds necessary candidate directions consisting of exploded items.
        /// </summary>
        protected virtual void BuildCandidateDirections()
        {
            if (AutoExplodeItems == null || AutoExplodeItems.Count == 0)
            {
                return;
            }
            
            foreach (KeyValuePair<PathedObject, AutoExplodeItem> keyValuePair in AutoExplodeItems)
            {
                AutoExplodeItem item = keyValuePair.Value;

                // A gear may have two directions which are duplicated in its axes(two circular edges) since its vertical direction has been duplicated from bottom circle to top circle.
                // Therefore, it may have conflict directions. For example, a cup may have a short but wide one which may cover all other items. In this case it would usually be the first one to explode.
                IList<Vector3d> mainDirections = null;
                IList<Vector3d> optionalDirections = null;
                // The item reports two lists: main directions, which register it along that
                // direction, and optional ones, which are only recorded on the item.
                item.GetAllCandidateDirections(out mainDirections, out optionalDirections);
                
                foreach (var direction in mainDirections)
                {
                    // Near-parallel vectors from different items get the same id, so items that
                    // move along the same axis end up in one set.
                    int directionID = this[direction];
                    
                    if (directionID == -1)
                    {
                        mDirections.Add(direction);
                        // The new vector was appended, so its id is the last index of mDirections.
                        directionID = mDirections.Count() - 1;
                    }
                    
                    if (!mExplodeItemsAlongDirections.ContainsKey(directionID))
                        mExplodeItemsAlongDirections.Add(directionID, new Set<AutoExplodeItem>());

                    mExplodeItemsAlongDirections[directionID].Add(item);

                    item.MainDirections.Add(directionID);
                }

                // Mains are handled first, so an optional direction that matches one of this
                // item's mains is not stored twice. An id first created here has no entry in
                // mExplodeItemsAlongDirections until some item uses it as a main.
                foreach (var direction in optionalDirections)
                {
                    int directionID = this[direction];
                    
                    if (directionID == -1)
                    {
                        mDirections.Add(direction);
                        directionID = mDirections.Count() - 1;
                    }
                   
                    if (!item.MainDirections.Contains(directionID))
                        item.OptionalDirections.Add(directionID);
                }

                if (!mRemainingItems.Contains(item))
                    mRemainingItems.Add(item);
            }

        }
        
        /// <summary>
        /// Removes specific item from RemainingItems, MainDirections and OptionalDirections.
        /// </summary>
        /// <param name="item">remove item</param>
        public void RemoveItem(AutoExplodeItem item)
        {
            // The item is taken out of the set of each of its main directions. Its own
            // MainDirections list is not cleared.
            foreach (var direction in item.MainDirections)
            {
                mExplodeItemsAlongDirections[direction].Remove(item);

                // Empty direction sets are dropped so HasItemsAlongDirection and
                // PrioritizedCandidateDirections stop offering that direction.
                if (mExplodeItemsAlongDirections[direction].Count == 0)
                    mExplodeItemsAlongDirections.Remove(direction);
            }

            mRemainingItems.Remove(item);
        }

        /// <summary>
        /// Gets groups of prioritized item sorted by item ID in a specific direction.
        /// Each item in each group has the same priority.
        /// </summary>
        /// <param name="directionID">specific direction</param>
        /// <returns>groups of prioritized items </returns>
        public IList<ICollection<AutoExplodeItem>> GetPrioritizedItems(int directionID)
        {
            // The dictionary indexer throws if the direction id has no entry, including ids
            // already removed by RemoveItem; HasItemsAlongDirection can be checked first.
            var items = mExplodeItemsAlongDirections[directionID];

            PriorityQueue<int, AutoExplodeItem> priority = new PriorityQueue<int, AutoExplodeItem>(new InverseOrder<int>());
            foreach (var item in items)
            {
                // Hidden items are left out, so a direction whose items are all hidden yields null
                // below.
                if (item.Visible)
                    priority.Enqueue(item.SerialInParent, item);
            }
            List<AutoExplodeItem> iteratedItems = priority.ConvertToMultiSortedList();
            if ( iteratedItems == null|| iteratedItems.Count == 0)
                return null;

            List<ICollection<AutoExplodeItem>> itemList = new List<ICollection<AutoExplodeItem>>();
            // Each group holds exactly one item, in the order the queue returns them.
            foreach (var item in iteratedItems)
            {
                List<AutoExplodeItem> currentItems = new List<AutoExplodeItem>();
                currentItems.Add(item);
                itemList.Add(currentItems);
            }

            return itemList;
        }

        /// <summary>
        /// Checks if there are any items along a specific direction.
        /// </summary>
        /// <param name="directionID">specific direction</param>
        /// <returns></returns>
        public bool HasItemsAlongDirection(int directionID)
        {
            if (mExplodeItemsAlongDirections.ContainsKey(directionID) && 
                mExplodeItemsAlongDirections[directionID].Count >0)
            {
                return true;
            }

            return false;
        }
        #endregion

        #region public methods
        /// <summary>
        /// According to user choices, visibilities of irrelevant classes and caseses are set.
        /// </summary>
        /// <param name="visibility">true to show irrelevant objects , false to hide irrelevant objects</param>
        public void SetIrrelevantObjectsVisibility(bool visibility)
        {
            // Only objects recorded as visible at construction are touched, so passing true later
            // restores those and leaves originally hidden ones hidden.
            if (mIrrelevantParts != null)
            {
                for (int i = 0; i < mIrrelevantParts.Count; i++)
                {
                    PathedObject obj = mIrrelevantParts[i];
                    (obj.Object as ComponentInstance).SetTraitValue(ComponentInstanceTraitName.Visibility, obj, visibility);
                }
            }
            
            if (mAnnotations != null)
            {
                foreach (var annotation in mAnnotations)
                {
                    annotation.Visibility = visibility;
                }
            }

            if(mDimensions != null)
            {
                foreach(var dimension in mDimensions)
                {
                    dimension.Visibility = visibility;
                }
            }
        }
        #endregion

        #region private methods
        private void BuildAutoExplodeItems(IList<PathedObject> pathedObjects)
        {
            var objects = new Dictionary<PathedObject, AutoExplodeItem>();
            // The serial is taken when the item is created, before the bounding checks, so a
            // rejected object still uses a number. For example, if the second object has zero
            // radius, the third becomes serial 2.
            int serial = 0;
            foreach (var currPathedObj in pathedObjects)
            {
                var csInstance = currPathedObj.Object as ComponentInstance;
                // Objects that are not component instances, are hidden, or repeat an earlier path
                // never become items.
                if (csInstance == null)
                    continue;
                if ((bool)csInstance.GetTraitValue(ComponentInstanceTraitName.Visibility, currPathedObj) == false)
                    continue;

                if (objects.ContainsKey(currPathedObj))
                    continue;
                AutoExplodeItem explodeItem = new AutoExplodeItem(currPathedObj, serial++);
                Bounds3D currBoundings = explodeItem.PathToWorldBoundingStructure;
                if (currBoundings.Radius <= 0) // parts would be empty when generating bounds3d sometimes.
                    continue;

                // some time would make directions wrong
                Vector3d firstDirection = currBoundings.Direction1;
                // A zero-length axis in the item's world bounds drops the item, since its
                // directions would be derived from those axes.
                if (firstDirection.length() == 0)
                    continue;
                Vector3d secondDirection = currBoundings.Direction2;
                if (secondDirection.length() == 0)
                    continue;
                Vector3d thirdDirection = currBoundings.Direction3;
                if (thirdDirection.length() == 0)
                    continue;

                // Each new box is tested against every box accepted so far until the first overlap
                // is found. After that the flag is false and the test is skipped for the rest of
                // the loop.
                if (mAlreadySeparated)
                {
                    foreach (var items in objects)
                    {
                        Bounds3D bounding = items.Value.PathToWorldBoundingStructure;
                        if (!bounding.isDisjoint(currBoundings))
                        {
                            mAlreadySeparated = false;
                            break;
                        }
                    }
                }

                objects.Add(currPathedObj, explodeItem);
            }
            mAutoExplodeItems = objects;
        }
        #endregion

        #region gets/removes irrelevant objects
        private void CollectIrrelevantObjects(IList<PathedObject> targetObject)
        {
            if (targetObject == null)
                return;
            if (targetObject.Count == 0)
                return;
            // If every object in the selection refers to the same component instance, nothing
            // counts as irrelevant and the lists stay null.
            bool allSelectionInSameComponentInstance = true;
            ComponentInstance preCompIns = null;
            foreach (PathedObject currObj in targetObject)
            {
                if (preCompIns == null)
                {
                    // A first object that is not a component instance leaves preCompIns null, so
                    // the next object is taken as the reference instead.
                    preCompIns = currObj.Object as ComponentInstance;
                }
                else
                {
                    if(preCompIns != (currObj.Object as ComponentInstance))
                    {
                        allSelectionInSameComponentInstance = false;
                        break;
                    }
                }
            }
            if (allSelectionInSameComponentInstance)
                return;

            // The first selected path is copied so that popping it does not change the caller's
            // path.
            PathedObject root = new PathedObject(targetObject[0]);

            PathedObject editRoot = new PathedObject(root);
            // editRoot is replaced each time PopToLast succeeds and one more level is then popped,
            // so it ends as the last path for which PopToLast succeeded. The walk for irrelevant
            // instances starts there.
            while (root.PopToLast(typeof(ComponentInstance), true))
            {
                editRoot = new PathedObject(root);
                root.Pop();
            }

            CollectIrrelevantInstance(editRoot, targetObject);

            // some annotations or dimensions are invisible.
            ModelDocument activeModelDocument = preCompIns.Application.ActiveDocument as ModelDocument;
            ModelSheet3D modelSheet3D = activeModelDocument.ActiveModelSheet as ModelSheet3D;
            CollectAnnotations(modelSheet3D);
            CollectDimensions(modelSheet3D);
        }

        private void CollectIrrelevantInstance(PathedObject pathedObject, IList<PathedObject> targetObject)
        {
            // A path that is itself in the selection stops the recursion, so neither it nor
            // anything below it is recorded.
            if (targetObject.Contains(pathedObject))
                return;

            ComponentInstance ci = pathedObject.Object as ComponentInstance;
            // A part is a leaf and is recorded only when visible. Other definitions are recursed
            // into through their referenced instances.
            if(ci.Child.Type == ComponentDefinitions.Part)
            {
                if((bool)ci.GetTraitValue(ComponentInstanceTraitName.Visibility, pathedObject) == true)
                {
                    if (mIrrelevantParts == null)
                        mIrrelevantParts = new List<PathedObject>();
                    mIrrelevantParts.Add(pathedObject);
                }
                return;
            }
            
            foreach (ComponentInstance csInstance in ci.Child.ReferencedComponentInstances)
            {
                // A child path is the parent path plus the definition, its instance collection and
                // the child instance, in that order.
                PathedObject currPathedObj = new PathedObject(pathedObject);
                currPathedObj.Push(ci.Child);
                currPathedObj.Push(ci.Child.ReferencedComponentInstances);
                currPathedObj.Push(csInstance);
                CollectIrrelevantInstance(currPathedObj, targetObject);
            }
        }

        private void CollectAnnotations(ModelSheet3D modelSheet3D)
        {
            // Only annotations visible now are kept, so restoring visibility later shows only
            // those.
            if (modelSheet3D.Model.ComponentDefinition.Annotations.Count() > 0)
            {
                mAnnotations = new List<Annotation>();
                foreach (var annotation in modelSheet3D.Model.ComponentDefinition.Annotations)
                {
                    if (annotation.Visibility)
                        mAnnotations.Add(annotation);
                }
            }
        }

        private void CollectDimensions(ModelSheet3D modelSheet3D)
        {
            // As with annotations, only dimensions visible at construction are recorded, and the
            // list stays null when the definition has none.
            if (modelSheet3D.Model.ComponentDefinition.Dimensions.Count() > 0)
            {
                mDimensions = new List<Dimension>();
                foreach (var dimension in modelSheet3D.Model.ComponentDefinition.Dimensions)
                {
                    if (dimension.Visibility)
                        mDimensions.Add(dimension);
                }
            }
        }
        #endregion
    }
}
