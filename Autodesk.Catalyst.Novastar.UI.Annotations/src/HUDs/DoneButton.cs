/*
 * Heads-up display button that shows an OK icon and ends arrow editing. A click on the button
 * itself ends the document's active interactor and then removes the HUD's arrow from the document
 * selection. The button is not selectable, and it draws only in a model HUD draw context, where it
 * places the icon inside its own extents.
 */
using System;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;


using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.HUDs
{
    public class DoneButton : Button
    {
        /// <summary>
        /// Separate sprite drawn on top of the button background; its position is recomputed on
        /// every Draw.
        /// </summary>
        private ImageSprite mOKIcon;
        private ArrowOptions mArrowOptionsHUD;
        public DoneButton(ArrowOptions headsUpDisplay)
            : base(headsUpDisplay)
        {
            // The highlight and normal images set the button background, and the normal OK image
            // is also loaded into mOKIcon.
            SetImages(Statics.OKHighlight, Statics.OKNormal);

            mOKIcon = new ImageSprite(Autodesk.Catalyst.Components.Interfaces.Storage.GlobalStorageProvider.Instance, Statics.OKNormal);
            mArrowOptionsHUD = headsUpDisplay;
        }

        public override bool IsSelectable
        {
            get
            {
                return false;
            }
        }


        public override void OnClick(Autodesk.Catalyst.Components.Core.Utility.PathedObject pathToObject)
        {
            // Clicks routed here for other objects are ignored.
            if (pathToObject.Object == this)
            {
                Autodesk.Catalyst.Components.Framework.Objects.Interactor currentInteractor = HeadsUpDisplay.Application.ActiveDocument.Interactors.ActiveInteractor;

                if (currentInteractor != null)
                {
                    currentInteractor.End();
                    // The matching entries are collected into a separate set and removed with one
                    // RemoveSet call after the loop, so the selection is not modified while it is
                    // being enumerated.
                    Autodesk.Catalyst.Components.Core.Utility.PathedObjectSet newSelectionSet = new Autodesk.Catalyst.Components.Core.Utility.PathedObjectSet();
                    // Delete selections Since it's just arrow it's a flat selectionset
                    foreach (Autodesk.Catalyst.Components.Core.Utility.TypedPathedObject<object, object> po in mArrowOptionsHUD.Document.SelectionSet)
                    {
                        // Only entries whose object is this HUD's arrow are removed; anything else
                        // stays selected.
                        if (po.Object == mArrowOptionsHUD.Arrow)
                        {
                            newSelectionSet.Add(po);
                        }
                    }
                    mArrowOptionsHUD.Document.SelectionSet.RemoveSet(newSelectionSet);
                }
            }
        }

        public override void OnHighlightBegin(Autodesk.Catalyst.Components.Core.Utility.PathedObject pathToObject)
        {
            base.OnHighlightBegin(pathToObject);
        }

        public override void Draw(HeadsUpDisplayDrawContext context)
        {
            // Other context types draw nothing, not even the background.
            ModelHeadsUpDisplayDrawContext hudContext = context as ModelHeadsUpDisplayDrawContext;
            if (hudContext != null)
            {
                base.Draw(context);

                System.Drawing.Point p = Extents.Location;
                // The same offset is applied on both axes, so the icon is centered vertically and
                // inset by that amount from the left. Example: a 32-pixel-high button with a
                // 16-pixel icon gives an offset of 8, so the icon is drawn 8 pixels right of and
                // below the button's top-left corner.
                int offset = (Extents.Height - mOKIcon.Extents.Height) / 2;
                p.Offset(offset, offset);

                mOKIcon.Extents = new System.Drawing.Rectangle(p, mOKIcon.Extents.Size);
                hudContext.Draw(mOKIcon);
            }
        }

    }

}
