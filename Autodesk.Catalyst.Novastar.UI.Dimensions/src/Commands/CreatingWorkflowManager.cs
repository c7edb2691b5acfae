/*
 * Tracks the steps of creating a dimension. Each pick becomes an OperationData, classified by what
 * was picked. Process stores the first two picks and then moves the status on one step. After the
 * second anchor, a plane is asked for only when at least one pick is not a bare point and no
 * candidate planes can be built from the two picked items. Candidate planes are built lazily by
 * BoundedPlanes and cached, while BoundedPlane holds the plane the caller picks. Process must be
 * called once per pick, in order, because the step taken depends on the current status.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    /// <summary>
    /// Operation Type.
    /// </summary>
    internal enum OperationType
    {
        Point,
        OnLine,
        OnFace,
        UnKnown
    }

    /// <summary>
    /// Workflow Status.
    /// </summary>
    internal enum WorkflowStatus
    {
        PromptFirstAnchor = 1,
        PromptSecondAnchor = 2,
        PromptPlane = 3,
        PromptWitnessLine = 4,
        PromptTextPosition = 5,
        ReadyForEnd = 6
    }

    /// <summary>
    /// Operation Data.
    /// </summary>
    internal class OperationData
    {
        #region Variables/Fields

        private PathedObject mPickItem;
        private Point3d mPickPoint = Point3d.kOrigin;
        private OperationType mType = OperationType.UnKnown;

        #endregion

        #region Consturctors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OperationData" /> class.
        /// </summary>
        public OperationData(Point3d point, PathedObject pickItem)
        {
            this.mPickPoint = point;
            this.mPickItem = pickItem;
            // The type is worked out once here from the picked item, so it does not follow any
            // later change to that item.
            this.mType = this.GetOpertationType(this.mPickItem);
        }

        #endregion

        #region Public members

        public Point3d PickPoint
        {
            get { return this.mPickPoint; }
        }

        public PathedObject PickItem
        {
            get { return this.mPickItem; }
        }

        /// <summary>
        /// Gets the type of the operation.
        /// </summary>
        public OperationType Type
        {
            get { return this.mType; }
        }

        #endregion

        #region Private members

        /// <summary>
        /// A null item means a bare point was picked, which gives Point. A Line gives OnLine, a
        /// Mesh gives OnFace, and any other object gives UnKnown.
        /// </summary>
        private OperationType GetOpertationType(PathedObject pathObj)
        {
            if (null == pathObj)
            {
                return OperationType.Point;
            }

            return (pathObj.Object is Line) ? OperationType.OnLine : ((pathObj.Object is Mesh) ? OperationType.OnFace : OperationType.UnKnown);
        }

        #endregion
    }

    /// <summary>
    /// Creating Workflow Manager.
    /// </summary>
    internal class CreatingWorkflowManager
    {
        #region Variables/Fields

        /// <summary>
        /// Only PromptToNextStep changes this, and Process calls it after every pick.
        /// </summary>
        private WorkflowStatus mStatus = WorkflowStatus.PromptFirstAnchor;
        private OperationData mFirstOperation;
        private OperationData mSecondOperation;
        /// <summary>
        /// Cache of candidate planes, filled by the BoundedPlanes getter once both picks have
        /// items.
        /// </summary>
        private List<BoundedPlane> mPlanes = new List<BoundedPlane>();
        private BoundedPlane mCurrentPlane;

        #endregion

        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CreatingWorkflowManager" /> class.
        /// </summary>
        public CreatingWorkflowManager()
        {
            this.mPlanes = new List<BoundedPlane>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the status.
        /// </summary>
        public WorkflowStatus Status
        {
            get { return this.mStatus; }
        }

        /// <summary>
        /// Gets the first operation.
        /// </summary>
        public OperationData FirstOperation
        {
            get { return this.mFirstOperation; }
        }

        /// <summary>
        /// Gets the second operation.
        /// </summary>
        public OperationData SecondOperation
        {
            get { return this.mSecondOperation; }
        }

        /// <summary>
        /// Gets the bounded planes.
        /// </summary>
        public List<BoundedPlane> BoundedPlanes
        {
            get
            {
                // Once the list is non-empty it is returned as it is, so later picks do not
                // rebuild it. An empty result from the build is tried again on each access.
                if (this.mPlanes != null && this.mPlanes.Count > 0)
                {
                    return this.mPlanes;
                }

                // A pick with no item, such as a bare point, gives the empty list, so no planes
                // are offered.
                if (this.FirstOperation == null || this.FirstOperation.PickItem == null)
                {
                    return this.mPlanes;
                }

                if (this.SecondOperation == null || this.SecondOperation.PickItem == null)
                {
                    return this.mPlanes;
                }

                this.mPlanes.Clear(); // The first time to clear the last planes.
                // The candidate planes come from the two picked items, taken in first-then-second
                // order.
                var planes = AnnotativeDimensionUtility.BuildAlternateBoundedPlanes(this.FirstOperation.PickItem, this.SecondOperation.PickItem);
                foreach (var plane in planes)
                {
                    this.mPlanes.Add(plane);
                }

                return this.mPlanes;
            }
        }

        /// <summary>
        /// The plane the caller chose from BoundedPlanes. This class never sets it.
        /// </summary>
        public BoundedPlane BoundedPlane
        {
            get { return this.mCurrentPlane; }
            set { this.mCurrentPlane = value; }
        }

        /// <summary>
        /// Gets a value indicating whether [need to prompt plane].
        /// </summary>
        private bool NeedToPromptPlane
        {
            get
            {
                // Two bare point picks never need a plane, so BoundedPlanes is not touched in that
                // case.
                if (this.FirstOperation.Type == OperationType.Point && this.SecondOperation.Type == OperationType.Point)
                {
                    return false;
                }

                // Reading BoundedPlanes here may build and cache the planes as a side effect.
                if (this.BoundedPlanes.Count > 0)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion
        #region Public members

        #region Private members

        /// <summary>
        /// To process me.
        /// </summary>
        public void Process(OperationData operation)
        {
            // The status before this call decides where the pick is stored. In the plane,
            // witness-line and text-position steps the operation is ignored, and the call only
            // moves the status on.
            switch (this.mStatus)
            {
                case WorkflowStatus.PromptFirstAnchor:
                    {
                        this.mFirstOperation = operation;
                        break;
                    }

                case WorkflowStatus.PromptSecondAnchor:
                    {
                        this.mSecondOperation = operation;
                        break;
                    }

                case WorkflowStatus.PromptPlane:
                    {
                        break;
                    }

                case WorkflowStatus.PromptWitnessLine:
                    {
                        break;
                    }

                case WorkflowStatus.PromptTextPosition:
                    {
                        break;
                    }
            }

            // This runs after the pick is stored, because NeedToPromptPlane reads the
            // SecondOperation that was just set.
            this.PromptToNextStep(this.mStatus);
        }

        /// <summary>
        /// Prompts to next step.
        /// </summary>
        /// <param name="currentStatus">The current status.</param>
        private void PromptToNextStep(WorkflowStatus currentStatus)
        {
            switch (currentStatus)
            {
                case WorkflowStatus.PromptFirstAnchor:
                    {
                        this.mStatus = WorkflowStatus.PromptSecondAnchor;
                        break;
                    }

                case WorkflowStatus.PromptSecondAnchor:
                    {
                        // For example, a point pick followed by a pick on a Line whose items give
                        // no planes leads to PromptPlane. Two point picks lead straight to
                        // PromptWitnessLine.
                        if (this.NeedToPromptPlane)
                        {
                            this.mStatus = WorkflowStatus.PromptPlane;
                        }
                        else
                        {
                            this.mStatus = WorkflowStatus.PromptWitnessLine;
                        }

                        break;
                    }

                case WorkflowStatus.PromptPlane:
                    {
                        this.mStatus = WorkflowStatus.PromptWitnessLine;
                        break;
                    }

                case WorkflowStatus.PromptWitnessLine:
                    {
                        this.mStatus = WorkflowStatus.ReadyForEnd;
                        break;
                    }

                case WorkflowStatus.PromptTextPosition:
                    {
                        this.mStatus = WorkflowStatus.ReadyForEnd;
                        break;
                    }

                // ReadyForEnd is final, and further calls to Process leave it unchanged.
                case WorkflowStatus.ReadyForEnd:
                    {
                        break;
                    }

                default:
                    {
                        // A status value outside the declared steps restarts the workflow at the
                        // first anchor.
                        this.mStatus = WorkflowStatus.PromptFirstAnchor;
                        break;
                    }
            }
        }

        #endregion
        #endregion
    }
}
