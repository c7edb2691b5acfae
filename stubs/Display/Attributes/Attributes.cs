// Stand-in for the renderer: the attribute set of a scene node (or of a heads-up display draw). It
// keeps the attributes it is given, one per kind and client unless they are made to coexist, so that
// code which reads them back gets them; nothing is drawn from them.

using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    public class Attributes : IEnumerable<Attribute>
    {
        private readonly List<Attribute> mAttributes = new List<Attribute>();
        private readonly Node mOwner;

        public Attributes()
        {
        }

        public Attributes(Node owner)
        {
            mOwner = owner;
        }

        /// <summary>
        /// The node these attributes belong to; null for a free-standing set.
        /// </summary>
        public Node Owner
        {
            get { return mOwner; }
        }

        public int Count
        {
            get { return mAttributes.Count; }
        }

        /// <summary>
        /// The kinds present, e.g. "Transform, Visibility".
        /// </summary>
        public string AttributeTypes
        {
            get
            {
                List<string> names = new List<string>();
                foreach (Attribute attribute in mAttributes)
                {
                    string name = attribute.AttributeType.ToString();
                    if (!names.Contains(name))
                    {
                        names.Add(name);
                    }
                }
                return string.Join(", ", names.ToArray());
            }
        }

        /// <summary>
        /// Adds the attribute; one that has the kind, client and override path of an attribute already
        /// held replaces it, unless either may coexist with others.
        /// </summary>
        public void Add(Attribute attribute)
        {
            if (attribute == null || mAttributes.Contains(attribute))
            {
                return;
            }
            ObjectIdAttribute objectId = attribute as ObjectIdAttribute;
            if (objectId == null || !objectId.CanCoexist)
            {
                mAttributes.RemoveAll(a => a.AttributeType == attribute.AttributeType && a.ClientId == attribute.ClientId
                    && a.OverridePath == attribute.OverridePath && !(a is ObjectIdAttribute && ((ObjectIdAttribute)a).CanCoexist)
                    && !(a is DisabledAttribute));
            }
            mAttributes.Add(attribute);
        }

        public bool Remove(Attribute attribute)
        {
            return attribute != null && mAttributes.Remove(attribute);
        }

        /// <summary>
        /// Removes every attribute of the kind.
        /// </summary>
        public void Remove(Attribute.AttributeTypes type)
        {
            mAttributes.RemoveAll(a => a.AttributeType == type);
        }

        public void RemoveByClientId(byte clientId)
        {
            mAttributes.RemoveAll(a => a.ClientId == clientId);
        }

        public void Clear()
        {
            mAttributes.Clear();
        }

        public IEnumerator<Attribute> GetEnumerator()
        {
            return mAttributes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return mAttributes.GetEnumerator();
        }

        private T Find<T>() where T : Attribute
        {
            foreach (Attribute attribute in mAttributes)
            {
                if (attribute is T)
                {
                    return (T)attribute;
                }
            }
            return null;
        }

        private T Set<T>(T attribute, byte clientId) where T : Attribute
        {
            attribute.ClientId = clientId;
            Add(attribute);
            return attribute;
        }

        public AppearanceAttribute AppearanceAttribute { get { return Find<AppearanceAttribute>(); } }
        public TransformAttribute TransformAttribute { get { return Find<TransformAttribute>(); } }
        public VisibilityAttribute VisibilityAttribute { get { return Find<VisibilityAttribute>(); } }
        public OpacityAttribute OpacityAttribute { get { return Find<OpacityAttribute>(); } }
        public DepthLayerAttribute DepthLayerAttribute { get { return Find<DepthLayerAttribute>(); } }
        public DepthPriorityAttribute DepthPriorityAttribute { get { return Find<DepthPriorityAttribute>(); } }
        public LongevityAttribute LongevityAttribute { get { return Find<LongevityAttribute>(); } }
        public PixelScalingAttribute PixelScalingAttribute { get { return Find<PixelScalingAttribute>(); } }
        public BillboardingAttribute BillboardingAttribute { get { return Find<BillboardingAttribute>(); } }
        public ViewPlacementAttribute ViewPlacementAttribute { get { return Find<ViewPlacementAttribute>(); } }
        public SelectabilityAttribute SelectabilityAttribute { get { return Find<SelectabilityAttribute>(); } }
        public OcclusionGroupAttribute OcclusionGroupAttribute { get { return Find<OcclusionGroupAttribute>(); } }
        public ObjectIdAttribute ObjectIdAttribute { get { return Find<ObjectIdAttribute>(); } }
        public ShaderAttribute ShaderAttribute { get { return Find<ShaderAttribute>(); } }
        public ShadowCastAttribute ShadowCastAttribute { get { return Find<ShadowCastAttribute>(); } }
        public ShadowReceiveAttribute ShadowReceiveAttribute { get { return Find<ShadowReceiveAttribute>(); } }
        public ColorBlendAttribute ColorBlendAttribute { get { return Find<ColorBlendAttribute>(); } }
        public QualificationAttribute QualificationAttribute { get { return Find<QualificationAttribute>(); } }
        public ClippingPlaneAttribute ClippingPlaneAttribute { get { return Find<ClippingPlaneAttribute>(); } }

        public List<AppearanceAttribute> AppearanceAttributes
        {
            get { return mAttributes.FindAll(a => a is AppearanceAttribute).ConvertAll(a => (AppearanceAttribute)a); }
        }

        /// <summary>
        /// The transform of the node, identity when it has none.
        /// </summary>
        public Matrix3d Transform
        {
            get
            {
                TransformAttribute attribute = TransformAttribute;
                return attribute == null ? Matrix3d.Identity : attribute.Transform;
            }
        }

        public Attribute GetAttributeByAttributeTypeAndClientId(Attribute.AttributeTypes type, byte clientId)
        {
            return mAttributes.Find(a => a.AttributeType == type && a.ClientId == clientId);
        }

        public Attribute GetAttributeByAttributeTypeAndClientIdAndOverridePath(Attribute.AttributeTypes type, byte clientId, NodePath overridePath)
        {
            return mAttributes.Find(a => a.AttributeType == type && a.ClientId == clientId && NodePath.AreEqual(a.OverridePath, overridePath));
        }

        /// <summary>
        /// The disabled attribute held here that disables the given attribute, or null.
        /// </summary>
        public DisabledAttribute GetDisabledAttributeByAttribute(Attribute attribute)
        {
            if (attribute == null)
            {
                return null;
            }
            foreach (Attribute held in mAttributes)
            {
                DisabledAttribute disabled = held as DisabledAttribute;
                if (disabled != null && disabled.Disables(attribute))
                {
                    return disabled;
                }
            }
            return null;
        }

        /// <summary>
        /// The attributes here that the disabled attribute matches: the disabled attributes like it
        /// and the attributes it disables.
        /// </summary>
        public Attributes GetAttributesResolvedWith(DisabledAttribute disabled)
        {
            Attributes result = new Attributes(mOwner);
            foreach (Attribute attribute in mAttributes)
            {
                DisabledAttribute held = attribute as DisabledAttribute;
                if ((held != null && disabled.Matches(held)) || (held == null && disabled.Disables(attribute)))
                {
                    result.mAttributes.Add(attribute);
                }
            }
            return result;
        }

        public TransformAttribute SetTransform(Matrix3d transform)
        {
            return SetTransform(transform, 0, false, null);
        }

        public TransformAttribute SetTransform(Matrix3d transform, byte clientId)
        {
            return SetTransform(transform, clientId, false, null);
        }

        public TransformAttribute SetTransform(Matrix3d transform, byte clientId, bool overridePath)
        {
            return SetTransform(transform, clientId, overridePath, null);
        }

        /// <summary>
        /// Sets the transform for the client; with overridePath the attribute applies to that path only.
        /// </summary>
        public TransformAttribute SetTransform(Matrix3d transform, byte clientId, bool overridePath, NodePath path)
        {
            TransformAttribute attribute = new TransformAttribute(transform);
            attribute.OverridePath = overridePath ? path : null;
            return Set(attribute, clientId);
        }

        public VisibilityAttribute SetVisibility(bool visible)
        {
            return SetVisibility(visible, 0, 0, 0, null);
        }

        public VisibilityAttribute SetVisibility(bool visible, byte clientId)
        {
            return SetVisibility(visible, clientId, 0, 0, null);
        }

        public VisibilityAttribute SetVisibility(bool visible, byte clientId, byte priority)
        {
            return SetVisibility(visible, clientId, priority, 0, null);
        }

        public VisibilityAttribute SetVisibility(bool visible, byte clientId, byte priority, ushort qualifiedNodes, NodePath overridePath)
        {
            VisibilityAttribute attribute = new VisibilityAttribute(visible);
            attribute.Priority = priority;
            attribute.QualifiedNodes = qualifiedNodes;
            attribute.OverridePath = overridePath;
            return Set(attribute, clientId);
        }

        public SelectabilityAttribute SetSelectability(bool selectable)
        {
            return SetSelectability(selectable, 0);
        }

        public SelectabilityAttribute SetSelectability(bool selectable, byte clientId)
        {
            return Set(new SelectabilityAttribute(selectable ? Selectability.Selectable : Selectability.Unselectable), clientId);
        }

        public DepthLayerAttribute SetDepthLayer(byte depthLayer)
        {
            return SetDepthLayer(depthLayer, 0);
        }

        public DepthLayerAttribute SetDepthLayer(byte depthLayer, byte clientId)
        {
            return Set(new DepthLayerAttribute(depthLayer), clientId);
        }

        public DepthPriorityAttribute SetDepthPriority(byte depthPriority)
        {
            return SetDepthPriority(depthPriority, 0);
        }

        public DepthPriorityAttribute SetDepthPriority(byte depthPriority, byte clientId)
        {
            return Set(new DepthPriorityAttribute(depthPriority), clientId);
        }

        public LineAppearanceAttribute SetLineAppearance(LineAppearance lineAppearance)
        {
            return SetLineAppearance(lineAppearance, 0);
        }

        public LineAppearanceAttribute SetLineAppearance(LineAppearance lineAppearance, byte clientId)
        {
            return Set(new LineAppearanceAttribute(lineAppearance), clientId);
        }

        public OpacityAttribute SetOpacity(float opacity)
        {
            return SetOpacity(opacity, 0);
        }

        public OpacityAttribute SetOpacity(float opacity, byte clientId)
        {
            return Set(new OpacityAttribute(opacity), clientId);
        }

        public AppearanceAttribute SetAppearance(Appearance appearance)
        {
            return SetAppearance(appearance, 0);
        }

        public AppearanceAttribute SetAppearance(Appearance appearance, byte clientId)
        {
            return Set(new AppearanceAttribute(appearance), clientId);
        }

        public AppearanceAttribute SetAppearanceAttribute(Appearance appearance, ProteinMaterialResolution resolution, NodePath overridePath)
        {
            AppearanceAttribute attribute = new AppearanceAttribute(appearance);
            attribute.OverridePath = overridePath;
            return Set(attribute, 0);
        }

        public AppearanceAttribute SetAppearanceAttribute(Appearance appearance, MaterialResolution resolution, NodePath overridePath, byte clientId)
        {
            AppearanceAttribute attribute = new AppearanceAttribute(appearance);
            attribute.OverridePath = overridePath;
            return Set(attribute, clientId);
        }

        public PixelScalingAttribute SetPixelScaling(float pixelScaling)
        {
            return SetPixelScaling(pixelScaling, 0);
        }

        public PixelScalingAttribute SetPixelScaling(float pixelScaling, byte clientId)
        {
            return Set(new PixelScalingAttribute(pixelScaling), clientId);
        }

        public ShadowCastAttribute SetShadowCast(bool shadowCast)
        {
            return SetShadowCast(shadowCast, 0);
        }

        public ShadowCastAttribute SetShadowCast(bool shadowCast, byte clientId)
        {
            return Set(new ShadowCastAttribute(shadowCast), clientId);
        }

        public ShadowReceiveAttribute SetShadowReceive(bool shadowReceive)
        {
            return SetShadowReceive(shadowReceive, 0);
        }

        public ShadowReceiveAttribute SetShadowReceive(bool shadowReceive, byte clientId)
        {
            return Set(new ShadowReceiveAttribute(shadowReceive), clientId);
        }

        public ClipabilityAttribute SetClipability(bool clipable, byte clientId)
        {
            return Set(new ClipabilityAttribute(clipable), clientId);
        }

        public ViewPlacementAttribute SetViewPlacement()
        {
            return Set(new ViewPlacementAttribute(), 0);
        }
    }
}
