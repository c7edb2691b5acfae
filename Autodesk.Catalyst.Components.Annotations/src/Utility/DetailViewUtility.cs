/*
 * Finds which detail view, if any, a trait belongs to. It works either by walking up from one
 * trait's owner or by filtering a trait layer down to the traits owned by given detail views and
 * their parts. IsDetailViewTrait just checks GetDetailView for null.
 */
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Utility
{
    public class DetailViewUtility
    {
        /// <summary>
        /// Returns whether or not a given trait is owned directly by a detail view or on its leaders, shape, image block
        /// </summary>
        public static bool IsDetailViewTrait(ITrait trait)
        {
            return GetDetailView(trait) != null;
        }

        public static IAuxiliaryView GetDetailView(ITrait trait)
        {
            // Owner types are tested in order and the first match wins. A null owner matches none
            // of them and yields null.
            if (trait.Owner is IAuxiliaryView)
            {
                return trait.Owner as IAuxiliaryView;
            }
            else if (trait.Owner is Leader && (trait.Owner as Leader).Callout is IAuxiliaryView)
            {
                return (trait.Owner as Leader).Callout as IAuxiliaryView;
            }
            else if (trait.Owner is ImageBlock && (trait.Owner as ImageBlock).Shape != null && (trait.Owner as ImageBlock).Shape.Annotation is IAuxiliaryView)
            {
                return (trait.Owner as ImageBlock).Shape.Annotation as IAuxiliaryView;
            }
            else if (trait.Owner is Shape && (trait.Owner as Shape).Annotation is IAuxiliaryView)
            {
                return (trait.Owner as Shape).Annotation as IAuxiliaryView;
            }

            return null;
        }

        public static List<ITrait> CollectDetailViewTraits(TraitLayer layer, List<Annotation> annotations)
        {
            // Copies the layer into a list so it can be tested for emptiness and then filtered.
            List<ITrait> traitsInLayer = layer.ToList<ITrait>();
            if (traitsInLayer.Count == 0 || annotations.Count == 0)
            {
                return new List<ITrait>();
            }

            List<ITraitOwner> traitOwners = new List<ITraitOwner>();

            // Only DetailView annotations contribute owners, and others are skipped. Unlike
            // GetDetailView, this also includes the shape's TextBlock.
            foreach (Annotation annotation in annotations)
            {
                DetailView detailView = annotation as DetailView;
                if (detailView != null)
                {
                    traitOwners.Add(detailView);

                    if (detailView.Shape != null)
                    {
                        traitOwners.Add(detailView.Shape);

                        if (detailView.Shape.TextBlock != null)
                        {
                            traitOwners.Add(detailView.Shape.TextBlock);
                        }

                        if (detailView.Shape.ImageBlock != null)
                        {
                            traitOwners.Add(detailView.Shape.ImageBlock);
                        }
                    }

                    traitOwners.AddRange(detailView.Leaders);
                }
            }

            // Keeps the layer's order. Example: if the layer holds one trait owned by a detail
            // view's shape and one owned by an unrelated leader, only the shape's trait is
            // returned.
            return traitsInLayer.Where(trait => traitOwners.Contains(trait.Owner)).ToList<ITrait>();
        }
    }
}
