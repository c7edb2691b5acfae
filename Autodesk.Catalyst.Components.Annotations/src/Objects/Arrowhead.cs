/*
 * Draws a leader's arrowhead and can tie its tip to a point on a component in the model. When
 * associated, the arrowhead keeps a storage path to the target and a Point3dEvaluator registered
 * in the document's evaluation network. When the network dirties that evaluator, the arrowhead
 * resolves it and moves the leader's start point, and for the first associative leader also the
 * callout position. Advise and UnAdvise attach and detach the evaluation, annotation,
 * component-instance and document-close handlers. Save writes the association only for live
 * annotations that are not block references, and Load reads one of four stream layouts chosen by
 * the stored version.
 */
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.EvaluationNetwork;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Evaluators;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;
using System;
using System.Linq;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The owner is expected to be a Leader. Nearly every member reaches the document, event
    /// manager and evaluation network through Leader.Callout, so the owner must be set before
    /// Advise, Bind or any association call runs.
    /// </summary>
    public class Arrowhead : BaseArrowHead
    {
        /// <summary>
        /// True while the arrowhead is tied to a model object. SetAssociatedObject sets it,
        /// RemoveAssociatedObject clears it, and Load clears it again when no evaluator was stored.
        /// </summary>
        private bool mbIsAssociative = false;
        /// <summary>
        /// Storage path from the active sheet down to the associated object. It is null when
        /// nothing is associated.
        /// </summary>
        private PathedStorageObject mAssociatedObject;
        /// <summary>
        /// Evaluator that turns the associated component definition's placement into an absolute
        /// point. Bind adds it to the evaluation network and UnBind removes it.
        /// </summary>
        private Point3dEvaluator mPoint3dEvaluator = null;
        /// <summary>
        /// Re-entrancy guard. It is true while UpdateFromResolve writes Leader.StartPoint, so
        /// ReParameterize does not feed the evaluator's own result back into it.
        /// </summary>
        private bool mUpdatingFromEvalulator = false;

        /// <summary>
        /// 構造函數
        /// </summary>
        /// <param name="leader"></param>
        /// <param name="arrowheadGuid"></param>
        public Arrowhead(Leader leader, Guid arrowheadGuid)
            : base(leader, arrowheadGuid, leader.Callout.LineWeight)
        {
            // 預設注冊消息服務
            Advise();
        }

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="context"></param>
        public Arrowhead(IRegisteredTypeActivationContext context) : base(context)
        { }

        /// <summary>
        /// 是否有關聯性
        /// </summary>
        public bool IsAssociative
        {
            get { return mbIsAssociative; }
            set { mbIsAssociative = value; }
        }

        /// <summary>
        /// Leader所有者
        /// </summary>
        public Leader Leader
        {
            // Yields null when the owner is not a Leader or has not been assigned yet.
            get { return mOwner as Leader; }
        }

        /// <summary>
        /// 取得Arrowhead關聯物件
        /// </summary>
        public PathedObject AssociatedObject
        {
            // Same object as the stored storage path. It is null until SetAssociatedObject or Load
            // supplies one.
            get { return mAssociatedObject; }
        }

        /// <summary>
        /// 設置Arrowhead關聯物件
        /// </summary>
        /// <param name="pathedObject"></param>
        public void SetAssociatedObject(PathedObject pathedObject)
        {
            // PopToLast is called with the Bodies type on the caller's own path object before that
            // object is converted to a storage path.
            pathedObject.PopToLast(typeof(Bodies), true);

            // The flag is set even when the new path turns out to equal the current one.
            mbIsAssociative = true;
            // The path is stored relative to the active sheet of the callout's document.
            PathedStorageObject storageObject = Autodesk.Catalyst.Components.Interfaces.Storage.PathedStorageObject.FromPathedObject(
                Leader.Callout.Document.ActiveSheet, pathedObject);
            // Only a different path rebuilds and rebinds the evaluator. An equal path goes
            // straight to the sick-state check.
            if (storageObject != mAssociatedObject)
            {
                mAssociatedObject = storageObject;
                // CreateEvaluatorIfNeeded first takes any old evaluator out of the network and
                // then builds the new one. Bind then registers the new evaluator.
                CreateEvaluatorIfNeeded();
                Bind();
            }
            // The callout re-checks its sick state after every call, whether or not the path
            // changed.
            Leader.Callout.CheckSickState();
        }

        /// <summary>
        /// 移出Arrowhead的關聯物
        /// </summary>
        public void RemoveAssociatedObject(bool bOnUpdate = false)
        {
            mAssociatedObject = null;
            mbIsAssociative = false;
            // UnBind must run before DestoryEvaluator. UnBind only removes the evaluator from the
            // network while the field still holds it, so reversing the two calls would leave the
            // evaluator registered.
            UnBind();
            DestoryEvaluator();

            // The sick-state check runs only when the caller passes bOnUpdate.
            if (bOnUpdate) Leader.Callout.CheckSickState();
        }

        /// <summary>
        /// 重新計算位置
        /// </summary>
        public void ReParameterize()
        {
            // This step is skipped while UpdateFromResolve is writing the start point. Otherwise
            // the evaluator would re-record the position it has just produced.
            if (null != mPoint3dEvaluator && !mUpdatingFromEvalulator)
            {
                // The evaluator takes the leader's current start point and re-derives its
                // parameters from it, so later resolves move the tip relative to this new spot.
                mPoint3dEvaluator.Position = Leader.StartPoint;
                mPoint3dEvaluator.Parameterize();
            }
        }

        /// <summary>
        /// 設置箭頭
        /// </summary>
        /// <param name="arrowheadGuid"></param>
        public override void SetArrowHead(Guid arrowheadGuid)
        {
            // The profile is rebuilt from the given style and the callout's line weight.
            this.Profile = base.CreateProfile(arrowheadGuid, Leader.Callout.LineWeight);
        }

        /// <summary>
        /// 根據線粗細度更新箭頭大小
        /// </summary>
        /// <param name="lineweight"></param>
        public override void UpdateSizeUsingLineWeight(float lineweight)
        {
            // The profile is rebuilt with the callout's current arrowhead style and the new
            // weight, and then a geometry redraw is requested.
            this.Profile = base.CreateProfile(Leader.Callout.ArrowHeadGuid, lineweight);
            base.UpdateDisplayNode(this, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.Geometry);
        }

        /// <summary>
        /// 廣告牌類型:用在是否隨相機調整方向
        /// </summary>
        public override Autodesk.Catalyst.Components.Display.Attributes.BillboardingAttribute.BillboardingStyle BillboardingStyle
        {
            get
            {
                // Arrowhead styles listed in SCREENARROWHEAD always face the camera. All other
                // styles use DYNAMIC_CREATION.
                if (SCREENARROWHEAD.Contains(Leader.Callout.ArrowHeadGuid))
                {
                    return Autodesk.Catalyst.Components.Display.Attributes.BillboardingAttribute.BillboardingStyle.ALWAYS_CAMERA_FACING;
                }

                return Autodesk.Catalyst.Components.Display.Attributes.BillboardingAttribute.BillboardingStyle.DYNAMIC_CREATION;
            }
        }

        #region 消息相應
        /// <summary>
        /// 刪除
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            // On deletion the arrowhead stops listening and removes its evaluator from the
            // network. It keeps the path and the evaluator so that undeleting can restore them.
            base._StorageStateChangedToDeleted();
            UnAdvise();
            UnBind();
        }

        /// <summary>
        /// 從刪除狀態恢復
        /// </summary>
        protected override void _StorageStateChangedFromDeleted()
        {
            // This undoes the deleted-state step. Advise re-subscribes, and Bind re-registers the
            // evaluator, creating one first if none exists.
            base._StorageStateChangedFromDeleted();
            Advise();
            Bind();
        }

        /// <summary>
        /// 取得關聯物件的顯隱狀態
        /// </summary>
        /// <returns></returns>
        public bool GetVisibilityOfAssociatedObject()
        {
            // An unassociated arrowhead reports visible. An associated one is hidden as soon as
            // any component instance on its path is hidden.
            if (mbIsAssociative && null != mAssociatedObject)
            {
                var pathObj = new PathedObject();

                // pathObj grows with each ComponentInstance found, so each instance's Visibility
                // trait is read in the context of the instances above it.
                foreach (var obj in mAssociatedObject)
                {
                    if (obj is ComponentInstance)
                    {
                        pathObj.Push(obj);
                        var compInstance = obj as ComponentInstance;
                        //如果符合配置，則每測試此元件的顯示屬性，如果不是顯示，隱藏箭頭
                        var bResult = (bool)compInstance.GetTraitValue(ComponentInstanceTraitName.Visibility, pathObj);
                        if (!bResult)
                        {
                            return false;
                        }
                    }
                }
                //如果箭頭設定參考的身體與零件本身之預設身體不同，則隱藏箭頭
                var bodes = AssociatedComponentInstance.GetTraitValue(ComponentInstanceTraitName.Bodies, mAssociatedObject);
                // GetTraitValue returns an object, so this is a reference comparison. The deepest
                // instance's Bodies trait must be exactly the Bodies object the path ends at, or
                // its OriginalBodies when the path has none.
                return bodes == AssociatedBodies;
            }

            return true;
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // Every arrowhead uses the same shared graphics factory.
            get { return ArrowheadGraphicsFactory.Instance; }
        }
        #endregion

        #region 存取支援
        public override void Save(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context)
        {
            // Base data is written inside a "BaseArrowHead" scope. Every Load layout reads it back
            // inside the same scope.
            context.CurrentStream.PushBase("BaseArrowHead");
            base.Save(context);
            context.CurrentStream.PopBase();

            var annotation = Leader == null ? null : Leader.Parent;
            // The annotation counts as a block reference when the leader, its parent or its
            // grandparent is missing, or when the grandparent does not contain it.
            var isBlockRefAnnotation = annotation == null || annotation.Parent == null || !annotation.Parent.Contains(annotation);

            // The association is saved only for a non-block-reference, associative arrowhead whose
            // storage state is None. In every other case false is written, so the loaded copy
            // comes back unassociated.
            var bAssociativeSave = !isBlockRefAnnotation && mbIsAssociative && _StorageState == StorageObjectStates.None;

            context.CurrentStream.SaveBoolean("IsAssociative", bAssociativeSave);
            if (bAssociativeSave)
            {
                // The evaluator is written before the path. Load reads them in this order, and
                // reads the path only when an evaluator came back.
                context.CurrentStream.SaveStorageObject<Point3dEvaluator>("Point3dEvaluator", mPoint3dEvaluator);
                context.CurrentStream.SavePathedObject<IStorageObjectIdentified>("AssociatedObject", new TypedPathedStorageObject<IStorageObjectIdentified>(mAssociatedObject));
            }
        }

        public override void Load(Autodesk.Catalyst.Components.Interfaces.Storage.IStorageContext context)
        {
            // The version chooses the layout and is also kept in mArrowheadVersion. Layouts 0 to 2
            // read the graphics cache, owner and profile here, while layout 3 reads only the
            // association. Any other version reads nothing beyond this point.
            ulong version = context.CurrentObject.StorageObjectVersion;
            mArrowheadVersion = version;
            switch (version)
            {
                case 0:
                    context.CurrentStream.PushBase("BaseArrowHead");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    {
                        StorageObject graphicsCache = null;
                        // Layout 0 stores the graphics cache as an object, and only its node
                        // handle is kept. Any other type leaves the cache null.
                        context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out graphicsCache);
                        DisplayNodeGraphicsCache graphicsCacheTemp = graphicsCache as DisplayNodeGraphicsCache;
                        if (graphicsCacheTemp != null)
                        {
                            mGraphicsCache = graphicsCacheTemp.NodeHandle;
                        }
                        else
                        {
                            mGraphicsCache = null;
                        }
                    }

                    Leader owner = null;
                    context.CurrentStream.LoadStorageObject<Leader>("Leader", out owner);
                    // The owner must be assigned before Advise, which reaches the event manager
                    // through Leader.Callout.
                    this.Owner = owner;

                    context.CurrentStream.LoadStorageObject<Profile>("Profile", out mProfile);
                    context.CurrentStream.LoadBoolean("IsAssociative", out mbIsAssociative);
                    // If the association flag was stored but no evaluator came back, the
                    // association is dropped and the path is not read.
                    if (mbIsAssociative)
                    {
                        context.CurrentStream.LoadStorageObject<Point3dEvaluator>("Point3dEvaluator", out mPoint3dEvaluator);
                        if (mPoint3dEvaluator != null)
                        {
                            TypedPathedStorageObject<IStorageObjectIdentified> pathObj = null;
                            context.CurrentStream.LoadPathedObject<IStorageObjectIdentified>("AssociatedObject", out pathObj);
                            mAssociatedObject = (PathedStorageObject)pathObj;
                        }
                        else
                        {
                            mbIsAssociative = false;
                        }
                    }

                    // Handlers are attached once the owner is known.
                    Advise();

                    break;
                // Layout 1 is the same as layout 0 plus a bounding box read after the association.
                case 1:

                    context.CurrentStream.PushBase("BaseArrowHead");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    StorageObject graphicsCacheObj;
                    {
                        graphicsCacheObj = null;
                        context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out graphicsCacheObj);
                        DisplayNodeGraphicsCache graphicsCacheTemp = graphicsCacheObj as DisplayNodeGraphicsCache;
                        if (graphicsCacheTemp != null)
                        {
                            mGraphicsCache = graphicsCacheTemp.NodeHandle;
                        }
                        else
                        {
                            mGraphicsCache = null;
                        }
                    }

                    {
                        Leader leaderTemp = null;
                        context.CurrentStream.LoadStorageObject<Leader>("Leader", out leaderTemp);
                        this.Owner = leaderTemp;
                    }

                    context.CurrentStream.LoadStorageObject<Profile>("Profile", out mProfile);
                    context.CurrentStream.LoadBoolean("IsAssociative", out mbIsAssociative);
                    if (mbIsAssociative)
                    {
                        context.CurrentStream.LoadStorageObject<Point3dEvaluator>("Point3dEvaluator", out mPoint3dEvaluator);
                        if (mPoint3dEvaluator != null)
                        {
                            TypedPathedStorageObject<IStorageObjectIdentified> pathObj = null;
                            context.CurrentStream.LoadPathedObject<IStorageObjectIdentified>("AssociatedObject", out pathObj);
                            mAssociatedObject = (PathedStorageObject)pathObj;
                        }
                        else
                        {
                            mbIsAssociative = false;
                        }
                    }

                    Advise();

                    // The bounding box is the last field of layouts 1 and 2.
                    context.CurrentStream.LoadSize("CircumscribedBoundingBox", out mCircumscribedBoundingBox);
                    break;
                case 2:
                    context.CurrentStream.PushBase("BaseArrowHead");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    // Layout 2 stores the graphics cache directly as a handle instead of as an
                    // object.
                    context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);

                    {
                        Leader leaderTemp = null;
                        context.CurrentStream.LoadStorageObject<Leader>("Leader", out leaderTemp);
                        this.Owner = leaderTemp;
                    }
                    context.CurrentStream.LoadStorageObject<Profile>("Profile", out mProfile);
                    context.CurrentStream.LoadBoolean("IsAssociative", out mbIsAssociative);
                    if (mbIsAssociative)
                    {
                        context.CurrentStream.LoadStorageObject<Point3dEvaluator>("Point3dEvaluator", out mPoint3dEvaluator);
                        if (mPoint3dEvaluator != null)
                        {
                            TypedPathedStorageObject<IStorageObjectIdentified> pathObj = null;
                            context.CurrentStream.LoadPathedObject<IStorageObjectIdentified>("AssociatedObject", out pathObj);
                            mAssociatedObject = (PathedStorageObject)pathObj;
                        }
                        else
                        {
                            mbIsAssociative = false;
                        }
                    }

                    Advise();

                    context.CurrentStream.LoadSize("CircumscribedBoundingBox", out mCircumscribedBoundingBox);
                    break;

                // Layout 3 matches Save. After the base scope it holds only the association flag,
                // the evaluator and the path.
                case 3:
                    context.CurrentStream.PushBase("BaseArrowHead");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadBoolean("IsAssociative", out mbIsAssociative);
                    if (mbIsAssociative)
                    {
                        context.CurrentStream.LoadStorageObject<Point3dEvaluator>("Point3dEvaluator", out mPoint3dEvaluator);
                        if (mPoint3dEvaluator != null)
                        {
                            TypedPathedStorageObject<IStorageObjectIdentified> pathObj = null;
                            context.CurrentStream.LoadPathedObject<IStorageObjectIdentified>("AssociatedObject", out pathObj);
                            mAssociatedObject = (PathedStorageObject)pathObj;
                        }
                        else
                        {
                            mbIsAssociative = false;
                        }
                    }

                    Advise();
                    break;
            }
        }
        #endregion

        #region 事件
        /// <summary>
        /// 計算節點消息函數
        /// </summary>
        /// <param name="context"></param>
        void evalNetworkEvents_OnEvaluatorDirtied(EvaluationNetworkEventContext context)
        {
            // The position is refreshed only for this arrowhead's evaluator, in its own document,
            // at Reported timing, and while the callout is visible. A hidden callout catches up
            // through the visibility handler below.
            if (context.Evaluator == mPoint3dEvaluator && context.Document == Leader.Callout.Document && context.Timing == EventContextTiming.Reported
                && Leader.Callout.Visibility)
                UpdatePositionFromAssociate();
        }

        void annotationEvents_OnVisibilityChanged(AnnotationEventContexts context)
        {
            // When the callout becomes visible, any movement missed while it was hidden is
            // applied.
            if (context.Annotation == Leader.Callout && context.Annotation.Visibility && mPoint3dEvaluator != null && IsAssociative)
                UpdatePositionFromAssociate();
        }

        void componentInstanceEvents_OnComponentInstanceEventVisibilityChanged(ComponentInstanceEventContext context)
        {
            // Both the visibility handler and the bodies-change handler go through
            // NeedToUpdateVisibility before asking the callout to recompute its visibility.
            if (NeedToUpdateVisibility(context))
                Leader.Callout.UpdateVisibility();
        }

        void componentInstanceEvents_OnComponnetInstanceEventBodiesChanged(ComponentInstanceEventContext context)
        {
            if (NeedToUpdateVisibility(context))
                Leader.Callout.UpdateVisibility();
        }

        void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // When this callout's document reports that it has closed, every handler is detached.
            if (context.Timing == EventContextTiming.Reported && context.Document == Leader.Callout.Document)
                UnAdvise();
        }
        #endregion

        #region 功能函數
        /// <summary>
        /// 註冊消息服務
        /// </summary>
        public void Advise()
        {
            // Each call adds one more handler to each event, so Advise must be paired with
            // UnAdvise. The constructor, Load and undelete each call it once, and deletion and
            // document close call UnAdvise.
            EvaluationNetworkEvents evalNetworkEvents = Leader.Callout.Document.Application.EventManager.EvaluationNetworkEvents;
            evalNetworkEvents.OnEvaluatorDirtied += evalNetworkEvents_OnEvaluatorDirtied;

            // Annotation event
            var annotationEvents = Leader.Callout.Document.Application.EventManager["Catalyst-Events-Annotation"] as AnnotationEvents;
            // The annotation and component-instance event groups are looked up by name. If either
            // group is absent, its handlers are simply not attached.
            if (annotationEvents != null)
            {
                annotationEvents.OnVisibilityChanged += annotationEvents_OnVisibilityChanged;
            }

            // ComponentInstance event
            var componentInstanceEvents = Leader.Callout.Document.Application.EventManager["Catalyst-Events-ComponentInstance"] as ComponentInstanceEvents;
            if (componentInstanceEvents != null)
            {
                componentInstanceEvents.OnComponentInstanceEventVisibilityChanged += componentInstanceEvents_OnComponentInstanceEventVisibilityChanged;
                componentInstanceEvents.OnComponentInstanceEventBodiesChanged += componentInstanceEvents_OnComponnetInstanceEventBodiesChanged;
            }

            //CloseDocument
            this.Leader.Callout.Application.EventManager.DocumentEvents.OnDocumentEventClosed += DocumentEvents_OnDocumentEventClosed;
        }

        /// <summary>
        /// 撤銷消息服務
        /// </summary>
        public void UnAdvise()
        {
            // This mirrors Advise. Each -= removes one subscription of the handler.
            EvaluationNetworkEvents evalNetworkEvents = Leader.Callout.Document.Application.EventManager.EvaluationNetworkEvents;
            if (null != evalNetworkEvents)
            {
                evalNetworkEvents.OnEvaluatorDirtied -= evalNetworkEvents_OnEvaluatorDirtied;
            }

            // Annotation event
            var annotationEvents = Leader.Callout.Document.Application.EventManager["Catalyst-Events-Annotation"] as AnnotationEvents;
            if (annotationEvents != null)
            {
                annotationEvents.OnVisibilityChanged -= annotationEvents_OnVisibilityChanged;
            }

            // ComponentInstance event
            var componentInstanceEvents = Leader.Callout.Document.Application.EventManager["Catalyst-Events-ComponentInstance"] as ComponentInstanceEvents;
            if (componentInstanceEvents != null)
            {
                componentInstanceEvents.OnComponentInstanceEventVisibilityChanged -= componentInstanceEvents_OnComponentInstanceEventVisibilityChanged;
                componentInstanceEvents.OnComponentInstanceEventBodiesChanged -= componentInstanceEvents_OnComponnetInstanceEventBodiesChanged;
            }

            //CloseDocument
            this.Leader.Callout.Application.EventManager.DocumentEvents.OnDocumentEventClosed -= DocumentEvents_OnDocumentEventClosed;
        }

        /// <summary>
        /// 關聯
        /// </summary>
        private void Bind()
        {
            // If no evaluator exists, one is built first. Bind stops when none can be built,
            // because no path is stored or the path holds no ComponentDefinition.
            if (mPoint3dEvaluator == null)
            {
                CreateEvaluatorIfNeeded();
            }

            if (mPoint3dEvaluator == null)
            {
                return;
            }

            // The evaluator is registered under its Evaluated output, so dirtying that output
            // raises OnEvaluatorDirtied for this arrowhead.
            Leader.Callout.Document.EvaluationNetwork.Add(mPoint3dEvaluator.Evaluated, mPoint3dEvaluator);
            // The callout's associate property is refreshed only when that feature is enabled on
            // the callout.
            if (Leader.Callout.EnableAssociateProperty)
            {
                Leader.Callout.UpdateAssociateProperty();
            }
        }

        /// <summary>
        /// 解除關聯
        /// </summary>
        private void UnBind()
        {
            // The evaluator is taken out of the network but the field keeps it, so Bind can
            // register it again.
            if (mPoint3dEvaluator != null)
            {
                Leader.Callout.Document.EvaluationNetwork.RemoveEvaluator(mPoint3dEvaluator);
                if (Leader.Callout.EnableAssociateProperty)
                {
                    Leader.Callout.UpdateAssociateProperty();
                }
            }
        }

        /// <summary>
        /// 計算關聯狀態
        /// </summary>
        private void CreateEvaluatorIfNeeded()
        {
            // The evaluator is always rebuilt. Any old one is removed from the network and
            // dropped, and the new one is not registered here, which is left to Bind.
            if (null != mPoint3dEvaluator)
            {
                Leader.Callout.Document.EvaluationNetwork.RemoveEvaluator(mPoint3dEvaluator);
            }
            mPoint3dEvaluator = null;

            if (null != mAssociatedObject)
            {
                // A copy is trimmed, so mAssociatedObject keeps its full path.
                PathedStorageObject compPath = new PathedStorageObject(mAssociatedObject);
                compPath.PopToLast(typeof(ComponentDefinition), true);
                // An evaluator is built only when the trimmed path ends at a ComponentDefinition.
                // Otherwise the field stays null.
                if (compPath.Object is ComponentDefinition)
                {
                    mPoint3dEvaluator = new ComponentDefinitionAbsolutePositionEvaluator(
                        Leader.Callout.Document,
                        new PathedStorageObject(this),
                        compPath,
                        Leader.StartPoint);

                    // The new evaluator is parameterized immediately against the leader's current
                    // start point.
                    mPoint3dEvaluator.Parameterize();
                }
            }
        }

        /// <summary>
        /// 銷毀算圖節點
        /// </summary>
        private void DestoryEvaluator()
        {
            // Only the reference is dropped. The network is not touched, so UnBind has to run
            // first.
            mPoint3dEvaluator = null;
        }
        #endregion

        /// <summary>
        /// 從計算節點更新到位置
        /// </summary>
        public void UpdatePositionFromAssociate(bool forceResolve = false)
        {
            // The method returns early when the arrowhead is not associated, has no evaluator, or
            // its document or default model window is missing.
            if (!IsAssociative || mPoint3dEvaluator == null)
                return;

            var doc = Leader.Callout.Document;
            if (doc == null)
                return;

            if (doc.DefaultModelWindow == null)
                return;

            // While the document is still opening, the active model sheet's scene is compiled
            // before resolving.
            if (doc.IsOpening)
            {
                doc.ActiveModelSheet.Scene.CompileDisplay();
            }

            // Setting forceResolve marks the evaluator dirty so that Resolve recomputes it even if
            // nothing was flagged.
            if (forceResolve)
                mPoint3dEvaluator.IsDirty = true;
            mPoint3dEvaluator.Resolve();
            UpdateFromResolve();
            // The callout's position is redrawn after the start point, and possibly the callout
            // position, have moved.
            base.UpdateDisplayNode(Leader.Callout, Autodesk.Catalyst.Components.Interfaces.Display.UpdateFlags.Position);
        }

        #region Bodies, ComponentInstance與關聯物件關係

        /// <summary>
        /// Re-points the association after an instance switches to another component definition.
        /// For a path [A, X, X's Bodies] where A.Child is now Y, X becomes Y and the trailing
        /// Bodies becomes Y.Bodies. The method then re-associates and returns true, and it returns
        /// false when nothing had to change.
        /// </summary>
        public bool UpdateWithInstanceCDChanged(ComponentInstance instance)
        {
            if (instance == null || !IsAssociative)
                return false;

            PathedObject path = new PathedObject(AssociatedObject);
            if (null == path)
                return false;

            var pathObjs = path.ToList();

            var idx = pathObjs.IndexOf(instance);
            if (idx == -1)
                return false;

            // An instance at the end of the path has no definition after it to replace.
            if (idx == pathObjs.Count - 1)
                return false;

            var oldCompDef = pathObjs[idx + 1] as ComponentDefinition;
            if (oldCompDef == null)
                return false;

            // 如果舊版的 ComponentDefinition 跟 Instance 目前參考到的是相同的，那就不需要更新了
            if (oldCompDef == instance.Child)
                return false;

            // Only the element right after the instance is swapped. Deeper elements keep their old
            // objects.
            pathObjs[idx + 1] = instance.Child;

            // SolidBodies 的物件要跟著改變成實例上的版本，其他物件則不必。
            if (idx + 2 == pathObjs.Count - 1 && pathObjs[idx + 2] is Bodies)
                pathObjs[idx + 2] = instance.Child.Bodies;

            // 把關聯重新設定一次
            SetAssociatedObject(new PathedObject(pathObjs.ToArray()));
            return true;
        }

        /// <summary>
        /// 把計算節點的結果更新到此AnnotationElement
        /// </summary>
        private void UpdateFromResolve()
        {
            // The guard flag is raised before the start point is written, so any ReParameterize
            // call made meanwhile does nothing.
            mUpdatingFromEvalulator = true;
            if (mPoint3dEvaluator == null)
                return;

            // For example, if the evaluator gives (10,5,0) and the start point is (8,5,0), delta
            // is (2,0,0). The start point moves to (10,5,0), and the callout shifts by (2,0,0)
            // when this rule applies. A delta within the default tolerance changes nothing.
            Vector3d delta = mPoint3dEvaluator.Position - Leader.StartPoint;
            if (delta.isZero(Tol.defaultTol))
            {
                mUpdatingFromEvalulator = false;
                return;
            }
            Leader.StartPoint = mPoint3dEvaluator.Position;
            // Only the first associative leader drags the callout, so a callout with several
            // associated leaders is not shifted once per leader.
            if (BelongToFirstAttachedLeader()
                && !Leader.Callout.LockPosition)
            {
                Leader.Callout.Position += delta;
            }

            mUpdatingFromEvalulator = false;
        }

        /// <summary>
        /// 判斷引線屬於第一個Associate的Leader
        /// </summary>
        /// <returns></returns>
        private bool BelongToFirstAttachedLeader()
        {
            // The first leader in the callout's Leaders order whose arrowhead is associative is
            // chosen. If there is none, the result is false.
            Leader associateLeader = null;
            foreach (Leader entry in Leader.Callout.Leaders)
            {
                if (entry.ArrowHead.IsAssociative)
                {
                    associateLeader = entry;
                    break;
                }
            }
            return associateLeader == Leader;
        }

        private Bodies AssociatedBodies
        {
            get
            {
                // The path is scanned from its end for the deepest Bodies. If none is found, the
                // deepest instance's OriginalBodies is used.
                if (mAssociatedObject == null) return null;
                IStorageObjectIdentified[] objs = mAssociatedObject.OfType<IStorageObjectIdentified>().ToArray();
                for (var i = objs.Length - 1; i >= 0; i--)
                    if (objs[i] is Bodies)
                        return objs[i] as Bodies;

                return AssociatedComponentInstance.OriginalBodies;
            }
        }

        public ComponentInstance AssociatedComponentInstance
        {
            get
            {
                // The path is scanned from its end, so this finds the instance nearest the target.
                // It returns null when the path has none.
                if (mAssociatedObject == null) return null;
                IStorageObjectIdentified[] objs = mAssociatedObject.OfType<IStorageObjectIdentified>().ToArray();
                for (var i = objs.Length - 1; i >= 0; i--)
                    if (objs[i] is ComponentInstance)
                        return objs[i] as ComponentInstance;

                return null;
            }
        }

        /// <summary>
        /// Visibility is recomputed only for an associative arrowhead, and only during a
        /// multi-transaction or an undo or redo. In all other cases the result is false.
        /// </summary>
        private bool NeedToUpdateVisibility(ComponentInstanceEventContext context)
        {
            if (!IsAssociative)
                return false;

            var manager = context.Application.TransactionManager;
            if (!manager.IsMultiTransaction() && !manager.IsUndoingOrRedoing)
                return false;

            // Occurrence events are judged by the occurrence's instance. An occurrence event
            // without an occurrence yields false.
            var contextInstOccur = context as ComponentInstanceOccurrenceEventContext;
            if (contextInstOccur != null)
            {
                if (contextInstOccur.ComponentInstanceOccurrence == null)
                    return false;

                return BelongToPath(AssociatedObject, contextInstOccur.ComponentInstanceOccurrence.ComponentInstance);
            }

            if (context.Instance == null)
                return false;

            // A change sent by the very Bodies object this arrowhead points at always counts.
            // Otherwise the event's instance must lie on the path.
            var bodies = context.Sender as Bodies;
            if (bodies != null && context.Sender == AssociatedBodies)
                return true;

            return BelongToPath(AssociatedObject, context.Instance);
        }

        /// <summary>
        /// Compares references. The method is true only when the given instance itself appears
        /// somewhere on the path, and false when either argument is null.
        /// </summary>
        private bool BelongToPath(PathedObject path, ComponentInstance compInstance)
        {
            if (path == null || compInstance == null)
                return false;

            foreach (var item in path)
            {
                var inst = item as ComponentInstance;
                if (inst != null && inst == compInstance)
                    return true;
            }

            return false;
        }
        #endregion
    }
}
