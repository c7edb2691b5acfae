using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Events;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common;
using firefly_publish;
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Novastar.PlugIns.Firefly.Model.Common
{
   public partial class ArrowPublisher
    {
        /// <summary>
        /// Gets or sets the collection representing arrow entries.
        /// Entries are keyed by the arrow annotation.
        /// </summary>
        private Dictionary<Arrow, ArrowEntry> mArrows;

        /// <summary>
        /// Pointer to the Firefly scene associated with the model. Scene is not owned by the publisher.
        /// </summary>
        private unsafe CScene* mScene;

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrowPublisher"/> class.
        /// </summary>
        /// <param name="scene">Pointer to the Firefly scene associated with the model.</param>
        public unsafe ArrowPublisher(CScene* scene)
        {
            this.mScene = scene;
            this.mArrows = new Dictionary<Arrow, ArrowEntry>();
        }

        /// <summary>
        /// Adds an entry for the given annotation if it is an arrow.
        /// </summary>
        /// <param name="annotation">The annotation to add.</param>
        /// <returns>True if the annotation is an arrow and was added; otherwise false.</returns>
        public bool Add(Annotation annotation)
        {
            Arrow arrow = annotation as Arrow;
            if (arrow == null)
            {
                return false;
            }
            // Dictionary.Add throws ArgumentException if the same arrow is added twice.
            this.mArrows.Add(arrow, new ArrowEntry(arrow));
            return true;
        }

        /// <summary>
        /// Populates the arrows among the given owners for a frame on the given trait layer.
        /// </summary>
        /// <param name="pContext">Pointer to the Firefly context.</param>
        /// <param name="owners">The trait owners to populate.</param>
        /// <param name="traitLayer">The trait layer to activate while populating.</param>
        /// <param name="frameIndex">Index of the frame.</param>
        public unsafe void PopulateFrame(CFireflyContext* pContext, ICollection<ITraitOwner> owners, TraitLayer traitLayer, int frameIndex)
        {
            // Returns before pausing events or switching layers, so nothing has to be restored
            // when there is no work.
            if (this.mArrows.Count == 0 || owners.Count == 0)
            {
                return;
            }

            TraitSystem traitSystem = FireflyUtilities.GetDocument(pContext).ActiveModelSheet.TraitSystem;
            TraitSystemEvents traitSystemEvents = FireflyUtilities.GetApplication(pContext).EventManager.TraitSystemEvents;
            // Trait system events stay paused while the layer is switched and arrows are
            // populated; the finally block always undoes the pause, even if population throws.
            traitSystemEvents.IncrementPauses();
            TraitLayer previousLayer = traitSystem.ActivateTraitLayer(traitLayer);
            try
            {
                foreach (ITraitOwner owner in owners)
                {
                    // Owners that are not arrows are skipped, and so is a null owner.
                    Arrow arrow = owner as Arrow;
                    if (arrow == null)
                    {
                        continue;
                    }
                    PopulateArrow(pContext, arrow, traitLayer, frameIndex);
                }
            }
            finally
            {
                // Restores the layer that was active before; when there was none, the layer pushed
                // above is popped so the stack returns to its earlier depth.
                if (previousLayer != null)
                {
                    traitSystem.ActivateTraitLayer(previousLayer);
                }
                else
                {
                    traitSystem.PopTraitLayer();
                }
                // Resumed last so the layer restore above happens while events are still paused.
                traitSystemEvents.DecrementPauses();
            }
        }
    }
}
