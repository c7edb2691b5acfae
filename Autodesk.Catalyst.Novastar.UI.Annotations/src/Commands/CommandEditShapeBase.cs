/*
 * Lets a ribbon gallery both show and change the shape of the selected annotations. OnUpdateUI
 * asks the subclass for the shape the whole selection shares and marks the gallery item whose Guid
 * Tag matches it. OnExecute takes the Guid Tag of the clicked item and passes it to the subclass's
 * SetShapeType inside one transaction. BindingControls looks in the control context named by
 * Globals.UniqueIdentifier and returns only the galleries whose Handler is this command, so each
 * shape command drives only its own galleries. The head-shape subclass applies all this to
 * billboard annotations and counts a selected leader as its callout.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Base of the gallery commands that give the selected annotations a shape: the gallery shows
    /// the shape they share, and choosing an item (its Tag is the shape's identifier) gives it to
    /// them all as one undo step.
    /// </summary>
    internal abstract class CommandEditShapeBase : CommandForModel
    {
        protected CommandEditShapeBase(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// The shape the selection shares, or Guid.Empty.
        /// </summary>
        protected abstract Guid GetShapeType();

        /// <summary>
        /// Called by OnExecute with a transaction already open; implementations do both the change
        /// and the redraw.
        /// </summary>
        protected internal abstract void SetShapeType(Guid shapeID);

        public override bool IsSelectionUsed()
        {
            return true;
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool Enabled
        {
            // On with any selection at all, even one holding no annotation of the subclass's kind;
            // SetShapeType then simply finds nothing to change.
            get { return base.Enabled && ModelDocument.SelectionSet != null && ModelDocument.SelectionSet.Count > 0; }
        }

        /// <summary>
        /// Shows in the galleries the item of the shape the selection shares.
        /// </summary>
        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            List<RibbonControlGallery> galleries = BindingControls(Globals.UniqueIdentifier);
            if (galleries == null || ModelDocument == null)
            {
                return;
            }
            // Computed once and used for every gallery; Guid.Empty matches only an item tagged
            // Guid.Empty, so a mixed selection usually leaves no item selected.
            Guid shape = GetShapeType();
            foreach (RibbonControlGallery gallery in galleries)
            {
                RibbonControlGalleryItem current = null;
                foreach (RibbonControlGalleryGroup group in gallery.Groups)
                {
                    foreach (RibbonControlGalleryItem item in group.Items)
                    {
                        if (item.Tag is Guid && (Guid)item.Tag == shape)
                        {
                            // There is no break, so if several items carry the same Guid, the last
                            // one in group and item order is the one selected.
                            current = item;
                        }
                    }
                }
                gallery.SelectedItem = current;
                gallery.Enabled = Enabled;
            }
        }

        protected override void OnExecute()
        {
            RibbonControl item = ExecuteContext as RibbonControl;
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            // Enabled is also required, so an empty selection opens no transaction; if any check
            // fails, nothing happens.
            if (item == null || !(item.Tag is Guid) || document == null || !Enabled)
            {
                return;
            }
            document.BeginTransaction(this, true);
            SetShapeType((Guid)item.Tag);
            document.EndTransaction();
        }

        /// <summary>
        /// The galleries of the control context that this command drives.
        /// </summary>
        protected List<RibbonControlGallery> BindingControls(string controlContextId)
        {
            // Null means the control context is not registered, which callers treat as nothing to
            // update; an empty list means the context exists but holds no gallery handled by this
            // command.
            if (!Application.ControlManager.ControlContexts.Contains(controlContextId))
            {
                return null;
            }
            List<RibbonControlGallery> galleries = new List<RibbonControlGallery>();
            foreach (RibbonControl control in Application.ControlManager.ControlContexts[controlContextId].ControlDefinitions.RibbonControls)
            {
                RibbonControlGallery gallery = control as RibbonControlGallery;
                if (gallery != null && gallery.Handler == this)
                {
                    galleries.Add(gallery);
                }
            }
            return galleries;
        }

        protected void EnableControls(bool enable)
        {
            List<RibbonControlGallery> galleries = BindingControls(Globals.UniqueIdentifier);
            if (galleries != null)
            {
                galleries.ForEach(gallery => gallery.Enabled = enable);
            }
        }
    }

    /// <summary>
    /// Gives the selected callouts and labels the shape chosen in the shape gallery.
    /// </summary>
    internal class CommandEditHeadShape : CommandEditShapeBase
    {
        public CommandEditHeadShape(Application application)
            : base(application)
        {
            UserName = Properties.Resources.ShapeGld;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandEditHeadShape; }
        }

        protected override Guid GetShapeType()
        {
            // Keeps the first shape seen and stops at the first difference. For example, shapes A,
            // A give A; A then B gives Guid.Empty at once; an empty selection also gives
            // Guid.Empty.
            Guid shapeID = Guid.Empty;
            foreach (IBillboardAnnotation billboard in SelectedBillboards())
            {
                if (shapeID != Guid.Empty && shapeID != billboard.ShapeGuid)
                {
                    return Guid.Empty;
                }
                shapeID = billboard.ShapeGuid;
            }
            return shapeID;
        }

        protected internal override void SetShapeType(Guid shapeID)
        {
            // Drawing is suspended so all billboards are redrawn once at the end.
            ModelDocument.DrawSuspend();
            foreach (IBillboardAnnotation billboard in SelectedBillboards())
            {
                billboard.ShapeGuid = shapeID;
            }
            ModelDocument.DrawResume(true);
        }

        /// <summary>
        /// Yields lazily each selected billboard annotation and, for a selected leader, its
        /// callout. Duplicates are not removed, so a callout selected together with its leader is
        /// yielded twice; this changes neither GetShapeType's answer nor the shape assigned.
        /// </summary>
        private IEnumerable<IBillboardAnnotation> SelectedBillboards()
        {
            if (ModelDocument == null || ModelDocument.SelectionSet == null)
            {
                yield break;
            }
            foreach (TypedPathedObject<object, object> selected in ModelDocument.SelectionSet)
            {
                IBillboardAnnotation billboard = selected.Object as IBillboardAnnotation;
                Leader leader = selected.Object as Leader;
                if (billboard == null && leader != null)
                {
                    billboard = leader.Callout;
                }
                if (billboard != null)
                {
                    yield return billboard;
                }
            }
        }
    }
}
