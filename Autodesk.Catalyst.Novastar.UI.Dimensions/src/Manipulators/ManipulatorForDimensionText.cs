/*
 * Moves a dimension's text by dragging. A drag modifier on the text block raises begin, move and
 * end events, and each is applied to this dimension and then forwarded to every other instance of
 * this manipulator in the document, so they all follow one mouse drag. Drag begin opens an
 * undoable transaction on the dimension line, drag end commits it, and Escape during the drag
 * undoes and discards it. OnBegin and OnEnd enable the modifier and subscribe or unsubscribe the
 * handlers; both are skipped while CanOperate is false.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Manipulators
{
    /// <summary>
    /// 标注文字位置操纵器
    /// 用于标注文字位置的操纵
    /// </summary>
    public class ManipulatorForDimensionText:Manipulator
    {
        /// <summary>
        /// The dimension whose text is moved. Its concrete type (linear, angular or radius) chooses
        /// both the adjustment rule during a move and the target of the transaction.
        /// </summary>
        private AnnotativeDimension mDimension;
        /// <summary>
        /// Created on the dimension's TextBlock, so drags start from the text. It is enabled only
        /// between OnBegin and OnEnd.
        /// </summary>
        private DragModifier mDragModifier;
        /// <summary>
        /// Non-null means a text drag is in progress. BeginTransaction sets it, EndTransaction
        /// clears it after commit, and the Escape handler clears it on discard.
        /// </summary>
        private TransactionForDimensionLine mDimensionTextTransation;
        /// <summary>
        /// Read by both OnBegin and OnEnd. While it is false, neither one enables or disables the
        /// modifier or touches the event subscriptions.
        /// </summary>
        private bool mbCanOperate=true;

        /// <summary>
        /// 操作提示字符串
        /// </summary>
        public static readonly string UNDOTEXTPOSITION = Properties.Resources.MoveDimensionText;
        /// <summary>
        /// The base class receives the dimension's document cast to Document, and that cast must
        /// succeed for construction to complete.
        /// </summary>
        public ManipulatorForDimensionText(AnnotativeDimension dimension):base((Document)dimension.Document)
        {
            mDimension = dimension;
            mDragModifier = new DragModifier(dimension.Document, dimension.TextBlock);
        }
        public bool CanOperate
        {
            get { return mbCanOperate; }
            set { mbCanOperate = value; }
        }

        /// <summary>
        /// Enables the drag modifier and subscribes to its drag events and to application key-down;
        /// OnEnd reverses both steps.
        /// </summary>
        public override void OnBegin()
        {
            if (mbCanOperate == false)
                return;
            mDragModifier.Enabled =true;
            Advise();
        }
        public override void OnSuspend()
        {

        }
        public override void OnResume()
        {

        }
        public override void OnEnd()
        {
            if (CanOperate == false)
                return;
            mDragModifier.Enabled = false;
            UnAdvise();
        }
        /// <summary>
        /// 整修器
        /// </summary>
        public override Modifier Modifier
        {
            get { return mDragModifier; }
        }
        #region 事件处理
        /// <summary>
        /// Moves this dimension's text first, then replays the same mouse event on every peer
        /// manipulator.
        /// </summary>
        private void ModifierEvents_OnModifierEventDragMove_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragMove(context);
            ForwardPositionDragMove(context);
        }
        private void ModifierEvents_OnModifierEventDragEnd_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragEnd();
            ForwardPositionDragEnd();
        }
        private void ModifierEvents_OnModifierEventDragBegin_mDragModifier(ModifierEventDragContext context)
        {
            PositionDragBegin(context);
            ForwardPositionDragBegin(context);
        }
        /// <summary>
        /// Only Escape is handled, and only while a drag transaction is open. The pending change is
        /// undone and discarded, and the field is cleared so that the later drag end has nothing to
        /// commit.
        /// </summary>
        private void KeyboardEvents_OnKeyboardEventKeyDown(KeyboardEventContext context)
        {
            if (context.KeyEventArgs.KeyCode == Keys.Escape)//ESC
            {
                if (mDimensionTextTransation != null)//mDimensionTextTransation不为空是指正在文字放置过程中
                {
                    mDimension.Application.TransactionManager.UndoAndDiscard(null);
                    mDimensionTextTransation = null;
                }
            }
        }

        private void KeyboardEvents_OnKeyboardEventKeyPress(KeyboardPressEventContext context)
        {
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// Peers are found by type in Document.Manipulators, skipping this instance. Each peer
        /// computes its own point on its own dimension plane.
        /// </summary>
        internal void ForwardPositionDragMove(ModifierEventDragContext context)
        {
            foreach (var subOpt in Document.Manipulators)//遍历Document中的操纵器
            {
                if (subOpt is ManipulatorForDimensionText && subOpt != this)
                {
                    (subOpt as ManipulatorForDimensionText).PositionDragMove(context);
                }
            }
        }
        internal void PositionDragMove(ModifierEventDragContext context)
        {
            // The mouse position in view pixels becomes a pick ray, and the text point is where
            // that ray meets the dimension's bounded plane. If intersectWith reports no hit, the
            // move changes nothing.
            Autodesk.Catalyst.Components.Display.Common.View view=(Document.ActiveSheet as ModelSheet).Scene.View;
            BoundedPlane plane = mDimension.DimensionPlane.Location;
            Point tmp = context.DragEventContext.MouseEventContext.MouseEventArgs.Location;
            Ray3d ray = view.GetPickRay(tmp.X, tmp.Y, 0d);
            Point3d point=Point3d.kOrigin;
            bool flag=ray.intersectWith(plane, ref point, Tol.defaultTol);
            if(!flag)
                return;

            // Drawing is suspended while the dimension line is adjusted. It resumes before the
            // text position is written, and an explicit Draw follows.
            mDimension.Document.DrawSuspend();
            LinearDimension linear = mDimension as LinearDimension;
            AngularDimension angular = mDimension as AngularDimension;
            RadiusDimension radius = mDimension as RadiusDimension;
            // Each subtype's AdjustDimensionLine receives the picked point, and its result
            // replaces flag. For any other dimension type, flag stays true from the intersection,
            // so the text still moves to the raw picked point.
            if(linear!=null)//线性标注文字位置获取调整
            {
                flag = linear.AdjustDimensionLine(point, false);
            }
            else if(angular!=null)//角度标注文字位置获取调整
            {
                flag = angular.AdjustDimensionLine(point, false);
                if (flag)
                {
                    // For angular dimensions, the point is then projected onto the plane through
                    // the near arc's start, the arc center and the far arc's start. If either
                    // curve is not a CircArc3d, the unprojected point is used.
                    CircArc3d near = angular.DimensionLine.StartCurve as CircArc3d;
                    CircArc3d far = angular.DimensionLine.EndCurve as CircArc3d;
                    if(near!=null && far!=null)
                    {
                        Point3d center = near.center;
                        Plane p = new Plane(near.startPoint,center,far.startPoint);
                        point = p.closestPointTo(point, Tol.defaultTol);
                    }
                }
            }
            else if(radius!=null)//半径标注文字位置获取调整
            {
                flag = radius.AdjustDimensionLine(point, false);
            }
            mDimension.Document.DrawResume(false);
            // A rejected adjustment leaves TextPosition unchanged and triggers no update or
            // redraw.
            if(flag)
            {
                mDimension.DimensionProperties.TextPosition = point;//调整到标注文字的位置
                mDimension.Update();//标注文字位置变化的处理
                mDimension.Document.Draw();//在数据没变化的情况下，可以发起一次画图
            }
        }

        internal void PositionDragBegin(ModifierEventDragContext context)
        {
            BeginTransaction();
        }

        internal void ForwardPositionDragBegin(ModifierEventDragContext context)
        {
            foreach (var subOpt in Document.Manipulators)
            {
                if (subOpt is ManipulatorForDimensionText && subOpt != this)
                {
                    (subOpt as ManipulatorForDimensionText).PositionDragBegin(context);
                }
            }
        }

        internal void PositionDragEnd()
        {
            EndTransaction();
        }

        /// <summary>
        /// Takes a snapshot of Document.Manipulators first, so the loop walks a fixed list even if
        /// a peer's commit changes the collection.
        /// </summary>
        internal void ForwardPositionDragEnd()
        {
            var foreachList = new List<Manipulator>();
            foreach (var subOpt in Document.Manipulators)
            {
                foreachList.Add(subOpt);
            }

            foreach (Manipulator subOpt in foreachList)
            {
                if (subOpt is ManipulatorForDimensionText && subOpt != this)
                {
                    (subOpt as ManipulatorForDimensionText).PositionDragEnd();
                }
            }
        }

        /// <summary>
        /// Returns at once if a transaction is already open, so repeated begins leave the first one
        /// in place. A dimension that is not linear, angular or radius gets no transaction, and
        /// EndTransaction then has nothing to commit.
        /// </summary>
        private void BeginTransaction()
        {
            TransactionManager manager = mDimension.Application.TransactionManager;
            if (mDimensionTextTransation != null)
                return;
            LinearDimension linear = mDimension as LinearDimension;
            AngularDimension angular = mDimension as AngularDimension;
            RadiusDimension radius = mDimension as RadiusDimension;
            if(linear!=null)
            {
                mDimensionTextTransation = new TransactionForDimensionLine(manager, linear.DimensionLine);
            }
            else if(angular!=null)
            {
                mDimensionTextTransation = new TransactionForDimensionLine(manager, angular.DimensionLine);
            }
            else if(radius!=null)
            {
                mDimensionTextTransation = new TransactionForDimensionLine(manager, radius.DimensionLine);
            }
            else
            {
                return;
            }

            // The name shown to the user for this undo step is the resource string held in
            // UNDOTEXTPOSITION.
            mDimensionTextTransation.UserName = UNDOTEXTPOSITION;
            manager.StartTransaction(mDimension.Document,mDimensionTextTransation);//启动操作，修改标注界线界限的位置（附加/缩进）
        }
        /// <summary>
        /// Commits and clears the open transaction. If none is open it simply returns, which covers
        /// the case where Escape has already discarded the drag.
        /// </summary>
        private void EndTransaction()
        {
            if (mDimensionTextTransation == null)
                return;

            mDimensionTextTransation.Commit();
            mDimensionTextTransation=null;
        }
        /// <summary>
        /// Each handler is added once per OnBegin. UnAdvise removes them using new delegate
        /// instances, which C# matches to the added ones by target and method.
        /// </summary>
        private void Advise()
        {
            mDragModifier.ModifierEvents.OnModifierEventDragBegin += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragBegin_mDragModifier);
            mDragModifier.ModifierEvents.OnModifierEventDragEnd += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragEnd_mDragModifier);
            mDragModifier.ModifierEvents.OnModifierEventDragMove += new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragMove_mDragModifier);

            mDimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown += new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyDown);
        }
        private void UnAdvise()
        {
            mDragModifier.ModifierEvents.OnModifierEventDragBegin -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragBegin_mDragModifier);
            mDragModifier.ModifierEvents.OnModifierEventDragEnd -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragEnd_mDragModifier);
            mDragModifier.ModifierEvents.OnModifierEventDragMove -= new ModifierEventDragContextHandler(ModifierEvents_OnModifierEventDragMove_mDragModifier);

            mDimension.Application.EventManager.KeyboardEvents.OnKeyboardEventKeyDown -= new KeyboardEventContextHandler(KeyboardEvents_OnKeyboardEventKeyDown);
        }
        private bool CanResize()
        {
            return false;
        }
        #endregion
    }
}
