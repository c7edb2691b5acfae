using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Autodesk.Catalyst.Components.Adorners.Adorners
{
    /// <summary>
    /// An adorner that shows by attributes on the scene node of the object it adorns: they are
    /// added while the adorner is active and taken off when it ends.
    /// </summary>
    public class GraphicalAdorner : Adorner
    {
        private readonly List<KeyValuePair<Node, Attribute>> mAdded = new List<KeyValuePair<Node, Attribute>>();
        private PathedObject mAdornedObject;

        public GraphicalAdorner(PathedObject adornedObject)
            : base(adornedObject)
        {
            mAdornedObject = adornedObject;
        }

        /// <summary>
        /// The path to the adorned object; an adorner may move it to the object that owns the part
        /// that was hit.
        /// </summary>
        public new PathedObject AdornedObject
        {
            get { return mAdornedObject; }
            protected set { mAdornedObject = value; }
        }

        protected override void OnBegin(Framework.Objects.Adorners adorners)
        {
        }

        /// <summary>
        /// Takes off every attribute the adorner put on.
        /// </summary>
        protected override void OnEnd(Framework.Objects.Adorners adorners)
        {
            foreach (KeyValuePair<Node, Attribute> added in mAdded.ToArray())
            {
                added.Key.Attributes.Remove(added.Value);
            }
            mAdded.Clear();
        }

        /// <summary>
        /// The scene node of the adorned object and the path of nodes down to it (null when it has
        /// none).
        /// </summary>
        protected Node GetNodeAndPathForAdornedObject(out NodePath path)
        {
            return Scene.GetNodeAndPathForPathedObject(AdornedObject, out path);
        }

        /// <summary>
        /// Puts an attribute on the node of the adorned object; none when a displayed object on its
        /// path below the node found has no graphics built, as that node is then another object's.
        /// </summary>
        protected void AddAttribute(Attribute attribute)
        {
            NodePath path;
            Node node = Scene.GetNodeAndPathForPathedObject(AdornedObject, out path);
            if (node == null || attribute == null)
                return;
            Node own = null;
            foreach (object element in AdornedObject)
            {
                IDisplayNode displayNode = element as IDisplayNode;
                if (element is Node || displayNode != null)
                    own = element as Node ?? displayNode.GraphicsCache as Node;
            }
            if (own != node)
                return;
            node.Attributes.Add(attribute);
            mAdded.Add(new KeyValuePair<Node, Attribute>(node, attribute));
        }

        protected void RemoveAttribute(Attribute attribute)
        {
            foreach (KeyValuePair<Node, Attribute> added in mAdded.ToArray())
            {
                if (added.Value == attribute)
                {
                    added.Key.Attributes.Remove(attribute);
                    mAdded.Remove(added);
                }
            }
        }
    }

    /// <summary>
    /// How a highlight looks.
    /// </summary>
    public enum HighlightAdornerStyles
    {
        None,
        Standard,
        Highlight,
        Selected,
        Selection,
        SelectionPreview,
        Preselection,
        Preview,
        Sketch
    }

    /// <summary>
    /// How a highlighted component instance looks.
    /// </summary>
    public enum ComponentInstanceAdornerStyles
    {
        None,
        Selection,
        SelectionPreview,
        HighlightWithRectangle
    }

    /// <summary>
    /// Highlights the adorned object with the renderer's highlight shader, set up by the style.
    /// </summary>
    public class HighlightAdorner : GraphicalAdorner
    {
        private static readonly Guid kHighlightGroupId = new Guid("{3D1F7B42-6A85-4C0E-9B27-5E8A1C4D6F03}");

        private readonly HighlightAdornerStyles mHighlightStyle;

        public HighlightAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
            : base(adornedObject)
        {
            mHighlightStyle = style;
        }

        public HighlightAdornerStyles HighlightStyle
        {
            get { return mHighlightStyle; }
        }

        /// <summary>
        /// The class of the object ids the highlight applies to.
        /// </summary>
        public virtual Guid ObjectIdClass
        {
            get { return Autodesk.Catalyst.Components.Interfaces.Names.ObjectIdClass.ComponentDefinition; }
        }

        /// <summary>
        /// The group the highlight attributes of the style belong to.
        /// </summary>
        protected virtual Guid AttributeGroupId
        {
            get { return kHighlightGroupId; }
        }

        /// <summary>
        /// Sets the shader up for the style; kinds of highlights set it up their own way.
        /// </summary>
        protected virtual void _ConfigureHighlight(ShaderAttribute shaderAtt)
        {
            shaderAtt.Properties["Highlight.Style"] = mHighlightStyle.ToString();
            shaderAtt.Properties["Highlight.ObjectIdClass"] = ObjectIdClass;
        }

        protected override void OnBegin(Framework.Objects.Adorners adorners)
        {
            base.OnBegin(adorners);
            if (mHighlightStyle == HighlightAdornerStyles.None)
                return;
            ShaderAttribute shader = new ShaderAttribute("Highlight");
            shader.Properties["Highlight.Group"] = AttributeGroupId;
            _ConfigureHighlight(shader);
            AddAttribute(shader);
        }
    }

    /// <summary>
    /// Draws the adorned object with an opacity of its own.
    /// </summary>
    public class OpacityAdorner : GraphicalAdorner
    {
        private float mOpacity = 1.0f;

        public OpacityAdorner(PathedObject adornedObject)
            : base(adornedObject)
        {
        }

        public float Opacity
        {
            get { return mOpacity; }
            set { mOpacity = value; }
        }

        protected override void OnBegin(Framework.Objects.Adorners adorners)
        {
            base.OnBegin(adorners);
            AddAttribute(new OpacityAttribute(mOpacity, OpacityBlendingMode.Override));
        }
    }

    /// <summary>
    /// Draws the adorned object in a rendering style.
    /// </summary>
    public class RenderingStyleAdorner : GraphicalAdorner
    {
        private readonly RenderingStyle mRenderingStyle;

        public RenderingStyleAdorner(PathedObject adornedObject)
            : this(adornedObject, null)
        {
        }

        public RenderingStyleAdorner(PathedObject adornedObject, RenderingStyle renderingStyle)
            : base(adornedObject)
        {
            mRenderingStyle = renderingStyle;
        }

        public RenderingStyle RenderingStyle
        {
            get { return mRenderingStyle; }
        }

        /// <summary>
        /// The name of the renderer's shader that draws the style.
        /// </summary>
        protected virtual string ShaderId
        {
            get { return mRenderingStyle != null ? mRenderingStyle.UniqueStyleType : "RenderingStyle"; }
        }

        protected override void OnBegin(Framework.Objects.Adorners adorners)
        {
            base.OnBegin(adorners);
            ShaderAttribute shader = new ShaderAttribute(ShaderId);
            if (mRenderingStyle != null)
                shader.Properties["RenderingStyle"] = mRenderingStyle.UniqueIdentifier;
            AddAttribute(shader);
        }
    }

    /// <summary>
    /// Draws the adorned object as a technical illustration: shaded with its edges.
    /// </summary>
    public class RenderingStyleAdornerTechnicalIllustration : RenderingStyleAdorner
    {
        public RenderingStyleAdornerTechnicalIllustration(PathedObject adornedObject)
            : base(adornedObject)
        {
        }

        protected override string ShaderId
        {
            get { return "TechnicalIllustration"; }
        }
    }

    /// <summary>
    /// Fills the cut faces of the adorned object with a hatching pattern.
    /// </summary>
    public class HatchingStyleAdorner : GraphicalAdorner
    {
        private readonly HatchingStyle mHatchingStyle;

        public HatchingStyleAdorner(PathedObject adornedObject, HatchingStyle hatchingStyle)
            : base(adornedObject)
        {
            mHatchingStyle = hatchingStyle;
        }

        public HatchingStyle HatchingStyle
        {
            get { return mHatchingStyle; }
        }

        protected override void OnBegin(Framework.Objects.Adorners adorners)
        {
            base.OnBegin(adorners);
            if (mHatchingStyle == null)
                return;
            ShaderAttribute shader = new ShaderAttribute("Hatching");
            shader.Properties["Hatching.Pattern"] = mHatchingStyle.PatternId;
            shader.Properties["Hatching.LineColor"] = mHatchingStyle.LineColor;
            shader.Properties["Hatching.LineWeight"] = mHatchingStyle.LineWeight;
            shader.Properties["Hatching.Scale"] = mHatchingStyle.Scale;
            AddAttribute(shader);
        }
    }

    /// <summary>
    /// Marks the adorned object as acted on right now, so the renderer keeps it ready for the
    /// frames of the interaction.
    /// </summary>
    public class DynamicActionAdorner : GraphicalAdorner
    {
        public DynamicActionAdorner(PathedObject adornedObject)
            : base(adornedObject)
        {
        }

        protected override void OnBegin(Framework.Objects.Adorners adorners)
        {
            base.OnBegin(adorners);
            AddAttribute(new LongevityAttribute(LongevityAttribute.Durations.Interaction));
        }
    }

    /// <summary>
    /// Marks an object that is being moved, reached through the instances that move it.
    /// </summary>
    public class MoveAdorner : DynamicActionAdorner
    {
        private readonly PathedObject mMovedObject;

        public MoveAdorner(PathedObject movingInstances, PathedObject movedObject)
            : base(movingInstances)
        {
            mMovedObject = movedObject;
        }

        public PathedObject MovedObject
        {
            get { return mMovedObject; }
        }
    }
}
