using System;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
using static Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Traits.EntityStyleTraits;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects
{
    /// <summary>
    /// How a 2D view shows one layer of its drawing: colour, weight, line type, visibility and
    /// opacity, each a trait of the view's trait system, so that a change is a step of the active
    /// snapshot and is undone with it. A new style takes the layer's own values.
    /// </summary>
    public class TwoDStyleInstance : StorageObjectIdentified, ITraitOwner
    {
        private string mName;
        private StorageObjectHandle<TwoDViewInstance> mView;
        private TraitDictionary mTraits;
        private StyleColorTrait mColorTrait;
        private StyleLineWeightTrait mLineWeightTrait;
        private StyleLineTypeTrait mLineTypeTrait;
        private StyleVisibleTrait mVisibleTrait;
        private StyleOpacityTrait mOpacityTrait;

        public TwoDStyleInstance(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public TwoDStyleInstance(TwoDViewInstance view, ViewLayerData layer)
            : base(view._StorageProvider)
        {
            mName = layer.Name;
            mView = new StorageObjectHandle<TwoDViewInstance>(view);
            mTraits = new TraitDictionary(this);
            mColorTrait = new StyleColorTrait(this, layer.Color);
            mLineWeightTrait = new StyleLineWeightTrait(this, layer.LineWeight);
            mLineTypeTrait = new StyleLineTypeTrait(this, layer.LineType);
            mVisibleTrait = new StyleVisibleTrait(this, layer.Visible);
            mOpacityTrait = new StyleOpacityTrait(this, layer.Opacity);
        }

        /// <summary>
        /// The layer's name.
        /// </summary>
        public string Name
        {
            get { return mName; }
        }

        public TwoDViewInstance View
        {
            get { return mView == null ? null : mView.Target; }
        }

        public Color LineColor
        {
            get { return mColorTrait.ActiveValue; }
            set { mColorTrait.ActiveValue = value; }
        }

        public double LineWeight
        {
            get { return mLineWeightTrait.ActiveValue; }
            set { mLineWeightTrait.ActiveValue = value; }
        }

        public string LineWeightString
        {
            get { return LineWeight.ToString("0.00") + " mm"; }
        }

        /// <summary>
        /// The layer's line type; lines of a view that uses no line styles are drawn continuous.
        /// </summary>
        public string LineType
        {
            get { return View == null || View.UseLineStyles ? mLineTypeTrait.ActiveValue : "Continuous"; }
            set { mLineTypeTrait.ActiveValue = value; }
        }

        /// <summary>
        /// The line type as the line type menu names it.
        /// </summary>
        public string LineTypeText
        {
            get { Ribbon.Context.TypeMenuData type; return Ribbon.Context.Utilities.TypeMenuList.TryGetValue(LineType, out type) ? type.Display : LineType; }
        }

        /// <summary>
        /// The line scale of the layer in the view's drawing.
        /// </summary>
        public double LineScale
        {
            get { return View.Asset.Model.GetLayer(mName).LineScale; }
        }

        public bool Visible
        {
            get { return mVisibleTrait.ActiveValue; }
            set { mVisibleTrait.ActiveValue = value; }
        }

        public float Opacity
        {
            get { return mOpacityTrait.ActiveValue; }
            set { mOpacityTrait.ActiveValue = value; }
        }

        /// <summary>
        /// The opacity as the opacity menu names its nearest step.
        /// </summary>
        public string OpacityString
        {
            get { return Ribbon.Context.Utilities.OpacityMenuList.OrderBy(item => Math.Abs(item.Opacity - Opacity)).First().Display; }
        }

        /// <summary>
        /// An entity drawn in a colour of its own keeps it over the layer's.
        /// </summary>
        public bool KeepEntityColor(ViewEntityData entity)
        {
            return (entity.CustomStyles & CustomStyle.Color) != 0;
        }

        public bool KeepEntityWeight(ViewEntityData entity)
        {
            return (entity.CustomStyles & CustomStyle.Weight) != 0;
        }

        public bool KeepEntityLineType(ViewEntityData entity)
        {
            return (entity.CustomStyles & CustomStyle.Type) != 0 && (View == null || View.UseLineStyles);
        }

        /// <summary>
        /// A polyline of a width of its own is drawn that wide, at the view's scale.
        /// </summary>
        public bool UsePLineWidth(ViewEntityData entity)
        {
            return (entity.CustomStyles & CustomStyle.PLineWeight) != 0;
        }

        #region ITraitOwner

        public TraitDictionary Traits
        {
            get { return mTraits ?? (mTraits = new TraitDictionary(this)); }
        }

        public TraitSystem TraitSystem
        {
            get { return TraitSystem.GetTraitSystem(this); }
        }

        public void OnTraitChanged(TraitChangedContext context)
        {
        }

        #endregion
    }
}
