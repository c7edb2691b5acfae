/*
 * Base for the ribbon font commands that read and write the RTF text of selected annotations.
 * GetRtfString and SetRtfString map a selected object to its text: callouts, labels and tables use
 * their own RTFString, and a leader uses the RTFString of its Callout. EmptySelection guards the
 * derived commands, and Enabled also switches them off while any selected callout or label is
 * being edited in place.
 */
using System;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands.AnnotationStyleManager;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public abstract class CommandForFontStyle : CommandForStyle
    {
        public CommandForFontStyle(Autodesk.Catalyst.Components.Framework.Objects.Application application): base(application)
        {
        }
        /// <summary>
        /// Empty selection or no selected object can be updated
        /// </summary>
        protected bool EmptySelection
        {
            get
            {
                if ((IllustrationDocument == null)
                    || (IllustrationDocument.SelectionSet == null)
                    || (IllustrationDocument.SelectionSet.Count == 0))
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Returns an empty string for any other object type, and derived commands use that empty
        /// string to skip the object.
        /// </summary>
        protected string GetRtfString(object obj)
        {
            string rtfString = string.Empty;
            if (obj is Callout)
            {
                rtfString = (obj as Callout).RTFString;
            }
            else if (obj is Label)
            {
                rtfString = (obj as Label).RTFString;
            }
            else if (obj is TableAnnotation)
            {
                rtfString = (obj as TableAnnotation).RTFString;
            }
            else if (obj is Leader)
            {
                rtfString = (obj as Leader).Callout.RTFString;
            }
            
            return rtfString;
        }
        /// <summary>
        /// Mirrors GetRtfString type by type, so a leader's text is written to its Callout; other
        /// object types are silently left unchanged.
        /// </summary>
        protected void SetRtfString(object obj, string rtfString)
        {
            if (obj is Callout)
            {
                (obj as Callout).RTFString = rtfString;
            }
            else if (obj is Label)
            {
                (obj as Label).RTFString = rtfString;
            }
            else if (obj is TableAnnotation)
            {
                (obj as TableAnnotation).RTFString = rtfString;
            }
            else if (obj is Leader)
            {
                (obj as Leader).Callout.RTFString = rtfString;
            }

        }
        public override bool IsInterrupting()
        {
            return false;
        }

        /// <summary>
        /// Disabled when the base command is disabled, when nothing is selected, or when a selected
        /// callout or label has a text block in edit mode.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (!base.Enabled)
                {
                    return false;
                }

                if (EmptySelection)
                {
                    return false;
                }

                // Each element is cast explicitly to TypedPathedObject<Object, Object>, so a
                // selection element of another type would throw InvalidCastException here.
                foreach (TypedPathedObject<Object, Object> transientPo in IllustrationDocument.SelectionSet)
                {
                    Callout callout = transientPo.Object as Callout;
                    if (callout != null)
                    {
                        // The null check runs first because a shape without a text block cannot be
                        // in edit mode.
                        if ((callout.Shape.TextBlock != null) && (callout.Shape.TextBlock.Editing))
                            return false;
                    }

                    Label label = transientPo.Object as Label;
                    if (label != null)
                    {
                        if ((label.Shape.TextBlock != null) && (label.Shape.TextBlock.Editing))
                            return false;
                    }
                }
                return true;
            }
        }
        
    }
}
