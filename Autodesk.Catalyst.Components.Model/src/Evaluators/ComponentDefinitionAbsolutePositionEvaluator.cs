/*
 * Keeps a 3D point fixed in the local frame of an evaluated object path and recomputes its world
 * position when that path's transform changes. Parameterize maps the current world Position into
 * local coordinates stored in mParameter. Resolve maps mParameter back to world space through the
 * path's local-to-world matrix whenever the evaluator is dirty. Bind resolves the two pathed
 * storage objects and subscribes to component-instance transform events. A transform change on any
 * instance in the evaluated path is forwarded to the evaluation network as a DirtyResolve
 * notification. mParameter is saved after the base Point3dEvaluator data, so the stored value
 * reflects whatever Parameterize or Load last set.
 */
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using MessageBox = System.Windows.Forms.MessageBox;

namespace Autodesk.Catalyst.Components.Model.Evaluators
{
    public class ComponentDefinitionAbsolutePositionEvaluator : Point3dEvaluator
    {
        #region Static

        /// <summary>
        /// This is the localcoordination of the definition graph.
        /// </summary>
        static readonly BoundBlock3d LOCALCOORDINATION = new BoundBlock3d(Point3d.kOrigin, Vector3d.kAxisX, Vector3d.kAxisY, Vector3d.kAxisZ);

        #endregion

        #region Members

        /// <summary>
        /// Is a advised set
        /// </summary>
        bool mAdvised = false;

        #endregion

        #region Fields

        /// <summary>
        /// Position of the point in the local frame, measured along the three LOCALCOORDINATION
        /// axes; it starts as the zero vector, is set by Parameterize or Load, and is read by
        /// Resolve and Save.
        /// </summary>
        private Vector3d mParameter = Vector3d.kZeroVec; //Parameter

        #endregion

        #region Constructors

        /// <summary>
        /// Activation constructor for the registered-type system; mParameter stays the zero vector
        /// until Load or Parameterize sets it.
        /// </summary>
        public ComponentDefinitionAbsolutePositionEvaluator(IRegisteredTypeActivationContext ctx)
            : base(ctx)
        {
        }

        /// <summary>
        /// mParameter stays zero until Parameterize is called, so a Resolve before that places the
        /// point at the local base point of the evaluated path.
        /// </summary>
        public ComponentDefinitionAbsolutePositionEvaluator(Document document, PathedStorageObject evaluatee, PathedStorageObject evaluated, Point3d originalPoint)
            : base(document, evaluatee, evaluated, originalPoint)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Bind any externals that this evaluator is dependant on. (ie. id to object resolution for a pointer evaluator)
        /// </summary>
        public override void Bind()
        {
            // Without both pathed objects there is nothing to resolve against, so the evaluator
            // stays unbound and no event subscription is made.
            if (this.Evaluated == null || this.Evaluatee == null)
            {
                if (ApplicationInformation.UsingFileValidation == true)
                {
                    // The dialog appears only when file validation is enabled; otherwise the
                    // failure returns silently.
                    MessageBox.Show("Bind error, please check the file data and log a defect!!");
                }

                return;
            }
            (Evaluated as TypedPathedStorageObject<IStorageObjectIdentified>).Bind();
            (Evaluatee as TypedPathedStorageObject<IStorageObjectIdentified>).Bind();
            // IsBound must be true for UnBind to later call UnAdvise and remove the subscription
            // made next.
            this.IsBound = true;

            // Advise is guarded by mAdvised, so repeated Bind calls do not attach duplicate
            // handlers.
            Advise();
        }

        /// <summary>
        /// Unbind any externals that this evaluator is dependent on.
        /// </summary>
        public override void UnBind()
        {
            if (this.IsBound)
            {
                // Advise is reached only on the successful path of Bind, so only a bound evaluator
                // can hold a subscription.
                UnAdvise();
            }
            this.IsBound = false;
        }

        /// <summary>
        /// Mark the state of this evaluator dirty (and if the evaluator can resolve itself off of its parameters adds it to the evaluation queue)
        /// </summary>
        /// <param name="dirtyFlags">dirty flags indicating how dirty this element is</param>
        /// <param name="eventTiming">indicates <see cref="EventContextTiming.BeforeAction"/> or <see cref="EventContextTiming.AfterAction"/></param>
        public override void Dirty(EvaluationNetwork.DirtyFlags dirtyFlags, EventContextTiming eventTiming)
        {
            // Only the flag is set here; the position itself is recomputed the next time Resolve
            // runs.
            this.IsDirty = true;

            // Fire dirty event
            EvaluationNetworkEventContext ctx = new EvaluationNetworkEventContext(Application.ApplicationInstance, Application.ApplicationInstance.ActiveDocument, this, eventTiming, this);
            // The event context names this evaluator as both source and subject and carries the
            // caller's before/after timing.
            Application.ApplicationInstance.EventManager.EvaluationNetworkEvents.FireEvaluatorDirtied(ctx);
        }

        /// <summary>
        /// Resolve this evaluator
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        public override bool Resolve()
        {
            // A clean evaluator keeps its current Position and still reports success.
            if (this.IsDirty)
            {
                PathedObject pathedObject = new PathedObject(this.Evaluated.ToArray());
                IPathedObjectUtility pathedObjectUtilityService = Singletons.PathedObjectUtility;
                // Matrix that carries local coordinates of the evaluated path into world space.
                Matrix3d transformMat = pathedObjectUtilityService.CalculateTransformFromObjectPathToWorld(pathedObject);

                var evaluatedObject = this.Evaluated.Object;
                Point3d newBasePoint = LOCALCOORDINATION.basePoint;
                // Expands mParameter along the three local axes; with mParameter (1, 2, 3) the
                // offset is 1·direction1 + 2·direction2 + 3·direction3.
                Vector3d parameterVector = LOCALCOORDINATION.direction1 * mParameter.x + LOCALCOORDINATION.direction2 * mParameter.y + LOCALCOORDINATION.direction3 * mParameter.z;

                // The offset is added to the local base point and then transformed; a matrix that
                // translates by (10, 0, 0) moves local (1, 2, 3) at the origin to world (11, 2,
                // 3).
                newBasePoint = transformMat * (newBasePoint + parameterVector);
                this.Position = newBasePoint;

                this.IsDirty = false;
            }

            // No step here reports failure, so callers always receive true.
            return true;
        }

        /// <summary>
        /// Inverse of Resolve: converts the current world Position into local parameters, so a
        /// later Resolve reproduces the point under a changed path transform.
        /// </summary>
        public override void Parameterize()
        {
            PathedObject pathedObject = new PathedObject(this.Evaluated.ToArray());
            IPathedObjectUtility pathedObjectUtilityService = Singletons.PathedObjectUtility;
            Matrix3d transformMat = pathedObjectUtilityService.CalculateTransformFromObjectPathToWorld(pathedObject);

            Matrix3d converseTransformMat = transformMat;
            // The inverted matrix maps world points back into the path's local frame.
            converseTransformMat.invert();
            var evaluatedObject = this.Evaluated.Object;
            // Subtracting the base point leaves the local offset; world (11, 2, 3) under a (10, 0,
            // 0) translation becomes (1, 2, 3).
            mParameter = converseTransformMat * this.Position - LOCALCOORDINATION.basePoint;
            // Dividing by each axis length turns a distance along that axis into a multiple of it,
            // matching the multiplication in Resolve.
            mParameter.x = mParameter.x / LOCALCOORDINATION.direction1.length();
            mParameter.y = mParameter.y / LOCALCOORDINATION.direction2.length();
            mParameter.z = mParameter.z / LOCALCOORDINATION.direction3.length();
        }

        #region Serialization

        // <version=0>
        // <EvaluatorPoint3d
        // Point3dEvaluatorBaseVersion>

        /// <summary>
        /// Save Access for Storage Provider
        /// </summary>
        public override void Save(IStorageContext context)
        {
            // Base-class data is written inside a named base section so Load can read it back
            // under the same name before the parameter.
            context.CurrentStream.PushBase("Point3dEvaluator"); //<EvaluatorPoint3d
            base.Save(context);
            context.CurrentStream.PopBase();                    //</EvaluatorPoint3d

            // Written after the base section; Load reads the two in the same order.
            context.CurrentStream.SaveVector3d("Parameter", mParameter);
        }

        /// <summary>
        /// Load Provider
        /// </summary>
        public override void Load(IStorageContext context)
        {
            // get the object version (previously saved in the encasing ObjectInfo
            ulong objectVersion = context.CurrentObject.StorageObjectVersion;

            // Only version 0 is read; any other version loads nothing and leaves mParameter and
            // the base data at their defaults.
            if (objectVersion == 0)
            {
                context.CurrentStream.PushBase("Point3dEvaluator");     //<EvaluatorPoint3d
                base.Load(context);
                context.CurrentStream.PopBase();                        //</EvaluatorPoint3d

                // Must come after PopBase to mirror the write order in Save.
                context.CurrentStream.LoadVector3d("Parameter", out mParameter);
            }
        }
        #endregion

        #region Event Handlers

        private void componentInstanceEvents_OnComponentInstanceEventTransformChanged(ComponentInstanceEventContext context)
        {
            // Without a storage document or evaluation network there is nowhere to send a
            // notification, so the event is ignored.
            if (this._StorageDocument == null || this._StorageDocument.EvaluationNetwork == null)
            {
                return;
            }

            // Reacts only when the moved instance lies on the evaluated object's path, since only
            // those transforms feed the matrix Resolve uses.
            if (this.Evaluated.ObjectPath.Contains(context.Instance) == true)
            {
                // The network is notified with the moved instance, using DirtyResolve and
                // after-action timing.
                this._StorageDocument.EvaluationNetwork.Notify(context.Instance, EvaluationNetwork.DirtyFlags.DirtyResolve, EventContextTiming.AfterAction);
            }
        }

        #endregion

        #region Help Method

        /// <summary>
        /// Advise Methods
        /// </summary>
        private void Advise()
        {
            // Keeps the handler from being attached twice.
            if (mAdvised == true)
                return;

            // The component-instance event service is looked up by its registered name on each
            // call.
            ComponentInstanceEvents evts = Singletons.Application.EventManager[ComponentInstanceEvents.COMPONENT_INSTANCE_EVENT_SERVICE_NAME] as ComponentInstanceEvents;

            evts.OnComponentInstanceEventTransformChanged += new ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventTransformChanged);

            mAdvised = true;
        }

        /// <summary>
        /// UnAdvise Methods
        /// </summary>
        private void UnAdvise()
        {
            if (mAdvised == false)
                return;

            ComponentInstanceEvents evts = Singletons.Application.EventManager[ComponentInstanceEvents.COMPONENT_INSTANCE_EVENT_SERVICE_NAME] as ComponentInstanceEvents;

            // A new delegate over the same instance method compares equal to the one added in
            // Advise, so this removes that subscription.
            evts.OnComponentInstanceEventTransformChanged -= new ComponentInstanceEventContextHandler(componentInstanceEvents_OnComponentInstanceEventTransformChanged);

            mAdvised = false;
        }

        #endregion

        #endregion
    }
}
