using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Label = Autodesk.Catalyst.Components.Annotations.Objects.Label;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Base of the commands that set one look of the selected annotations (a selected leader
    /// stands for its callout) from the menu item chosen, whose Tag is the value; all of them
    /// change as one undo step.
    /// </summary>
    internal abstract class CommandForAnnotationAppearance : CommandForModel
    {
        private readonly System.Windows.Forms.ColorDialog mColorDialog = new System.Windows.Forms.ColorDialog();

        protected CommandForAnnotationAppearance(Application application)
            : base(application)
        {
        }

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
            get { return base.Enabled && SelectedAnnotations().Count > 0; }
        }

        /// <summary>
        /// Gives the annotation the value; false when it has no such look.
        /// </summary>
        protected abstract bool Apply(Annotation annotation, object value);

        /// <summary>
        /// The value the command gives: the Tag of the menu item chosen; for "more colors" the
        /// colour picked in the colour dialog, or null when it is cancelled.
        /// </summary>
        protected virtual object ValueOf(object executeContext)
        {
            RibbonControl control = executeContext as RibbonControl;
            object value = control != null ? control.Tag : executeContext;
            if ("MoreColors".Equals(value))
            {
                value = mColorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? (object)mColorDialog.Color : null;
            }
            return value;
        }

        protected override void OnExecute()
        {
            object value = ValueOf(ExecuteContext);
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            if (value == null || document == null)
            {
                return;
            }
            List<Annotation> annotations = SelectedAnnotations();
            if (annotations.Count == 0)
            {
                return;
            }
            document.BeginTransaction(this, true);
            document.DrawSuspend();
            foreach (Annotation annotation in annotations)
            {
                Apply(annotation, value);
            }
            document.DrawResume(true);
            document.EndTransaction();
        }

        /// <summary>
        /// The selected annotations, and the callouts of the selected leaders, once each.
        /// </summary>
        protected List<Annotation> SelectedAnnotations()
        {
            List<Annotation> annotations = new List<Annotation>();
            if (ModelDocument == null || ModelDocument.SelectionSet == null)
            {
                return annotations;
            }
            foreach (TypedPathedObject<object, object> selected in ModelDocument.SelectionSet)
            {
                Annotation annotation = selected.Object as Leader != null ? ((Leader)selected.Object).Callout : selected.Object as Annotation;
                if (annotation != null && !annotations.Contains(annotation))
                {
                    annotations.Add(annotation);
                }
            }
            return annotations;
        }
    }

    /// <summary>
    /// Fills the selected callouts, labels, arrows and parts lists with the colour chosen.
    /// </summary>
    internal class CommandFillColor : CommandForAnnotationAppearance
    {
        public CommandFillColor(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandFillColor; }
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            if (!(value is Color))
            {
                return false;
            }
            Color color = (Color)value;
            if (annotation is Callout) ((Callout)annotation).FillColor = color;
            else if (annotation is Label) ((Label)annotation).FillColor = color;
            else if (annotation is Arrow) ((Arrow)annotation).FillColor = color;
            else if (annotation is TableAnnotation) ((TableAnnotation)annotation).FillColor = color;
            else return false;
            return true;
        }
    }

    /// <summary>
    /// Draws the outline of the selected annotations in the colour chosen.
    /// </summary>
    internal class CommandLineColor : CommandForAnnotationAppearance
    {
        public CommandLineColor(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandLineColor; }
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            if (!(value is Color))
            {
                return false;
            }
            Color color = (Color)value;
            if (annotation is Callout) ((Callout)annotation).LineColor = color;
            else if (annotation is Label) ((Label)annotation).LineColor = color;
            else if (annotation is Arrow) ((Arrow)annotation).LineColor = color;
            else if (annotation is TableAnnotation) ((TableAnnotation)annotation).LineColor = color;
            else return false;
            return true;
        }
    }

    /// <summary>
    /// Draws the outline of the selected annotations at the weight chosen (in points).
    /// </summary>
    internal class CommandLineWeight : CommandForAnnotationAppearance
    {
        public CommandLineWeight(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandLineWeight; }
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            if (!(value is float))
            {
                return false;
            }
            float weight = (float)value;
            if (annotation is Callout) ((Callout)annotation).LineWeight = weight;
            else if (annotation is Label) ((Label)annotation).LineWeight = weight;
            else if (annotation is Arrow) ((Arrow)annotation).LineWeight = weight;
            else if (annotation is TableAnnotation) ((TableAnnotation)annotation).LineWeight = weight;
            else return false;
            return true;
        }
    }

    /// <summary>
    /// The "no border" item of the line menu: turns the border of the selected callouts, labels
    /// and arrows off, or back on when all of them have none; the item shows whether they have
    /// none.
    /// </summary>
    internal class CommandLineBorder : CommandForAnnotationAppearance
    {
        public CommandLineBorder(Application application)
            : base(application)
        {
            UserName = Resources.NoBorderName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandLineBorder; }
        }

        protected override object ValueOf(object executeContext)
        {
            RibbonControl control = executeContext as RibbonControl;
            if (control == null || control.UniqueIdentifier != Globals.RibbonMenuItemNoBorder)
            {
                return null;
            }
            return !AllWithoutBorder();
        }

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            foreach (RibbonControlMenuItem item in GetUnderlyingControls<RibbonControlMenuItem>())
            {
                item.IsChecked = AllWithoutBorder();
            }
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            bool noBorder = (bool)value;
            if (annotation is Callout) ((Callout)annotation).NoBorder = noBorder;
            else if (annotation is Label) ((Label)annotation).NoBorder = noBorder;
            else if (annotation is Arrow) ((Arrow)annotation).NoBorder = noBorder;
            else return false;
            return true;
        }

        private bool AllWithoutBorder()
        {
            bool any = false;
            foreach (Annotation annotation in SelectedAnnotations())
            {
                IBillboardAnnotation billboard = annotation as IBillboardAnnotation;
                bool? noBorder = billboard != null ? billboard.NoBorder : annotation is Arrow ? ((Arrow)annotation).NoBorder : (bool?)null;
                if (noBorder == false)
                {
                    return false;
                }
                any |= noBorder == true;
            }
            return any;
        }
    }

    /// <summary>
    /// Base of the check boxes that turn one setting of the selected annotations on or off: it is
    /// checked when the setting is on for all of them, and a click turns it on for all, or off
    /// when it was on for all.
    /// </summary>
    internal abstract class CommandForAnnotationSetting : CommandForAnnotationAppearance
    {
        protected CommandForAnnotationSetting(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// The setting of the annotation, or null when it has none.
        /// </summary>
        protected abstract bool? Setting(Annotation annotation);

        public override void OnUpdateUI()
        {
            base.OnUpdateUI();
            Checked = AllOn();
        }

        protected override object ValueOf(object executeContext)
        {
            return !AllOn();
        }

        private bool AllOn()
        {
            bool any = false;
            foreach (Annotation annotation in SelectedAnnotations())
            {
                bool? on = Setting(annotation);
                if (on == false)
                {
                    return false;
                }
                any |= on == true;
            }
            return any;
        }
    }

    /// <summary>
    /// Keeps the selected annotations drawn on top of the model.
    /// </summary>
    internal class CommandKeepOnTop : CommandForAnnotationSetting
    {
        public CommandKeepOnTop(Application application)
            : base(application)
        {
            UserName = Resources.KeepOnTopName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandKeepOnTop; }
        }

        protected override bool? Setting(Annotation annotation)
        {
            if (annotation is IBillboardAnnotation) return ((IBillboardAnnotation)annotation).AlwaysOnTop;
            if (annotation is Arrow) return ((Arrow)annotation).AlwaysOnTop;
            if (annotation is TableAnnotation) return ((TableAnnotation)annotation).AlwaysOnTop;
            return null;
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            bool onTop = (bool)value;
            if (annotation is IBillboardAnnotation) ((IBillboardAnnotation)annotation).AlwaysOnTop = onTop;
            else if (annotation is Arrow) ((Arrow)annotation).AlwaysOnTop = onTop;
            else if (annotation is TableAnnotation) ((TableAnnotation)annotation).AlwaysOnTop = onTop;
            else return false;
            return true;
        }
    }

    /// <summary>
    /// Fixes the selected callouts and labels at their place on the screen.
    /// </summary>
    internal class CommandLockPosition : CommandForAnnotationSetting
    {
        public CommandLockPosition(Application application)
            : base(application)
        {
            UserName = Resources.LockPositionName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandLockPosition; }
        }

        protected override bool? Setting(Annotation annotation)
        {
            IBillboardAnnotation billboard = annotation as IBillboardAnnotation;
            return billboard != null ? billboard.LockPosition : (bool?)null;
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            IBillboardAnnotation billboard = annotation as IBillboardAnnotation;
            if (billboard == null)
            {
                return false;
            }
            billboard.LockPosition = (bool)value;
            return true;
        }
    }

    /// <summary>
    /// Keeps the proportions of the selected images and detail views when they are resized.
    /// </summary>
    internal class CommandLockAspectRatio : CommandForAnnotationSetting
    {
        public CommandLockAspectRatio(Application application)
            : base(application)
        {
            UserName = Resources.KeepRatioName;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandLockAspectRatio; }
        }

        protected override bool? Setting(Annotation annotation)
        {
            if (annotation is ImageLabel) return ((ImageLabel)annotation).LockAspectRatio;
            if (annotation is ImageCallout) return ((ImageCallout)annotation).LockAspectRatio;
            if (annotation is DetailView) return ((DetailView)annotation).LockAspectRatio;
            return null;
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            bool locked = (bool)value;
            if (annotation is ImageLabel) ((ImageLabel)annotation).LockAspectRatio = locked;
            else if (annotation is ImageCallout) ((ImageCallout)annotation).LockAspectRatio = locked;
            else if (annotation is DetailView) ((DetailView)annotation).LockAspectRatio = locked;
            else return false;
            return true;
        }
    }

    /// <summary>
    /// Sets whether the selected parts lists are published beside the canvas.
    /// </summary>
    internal class CommandPublishOffCanvas : CommandForAnnotationSetting
    {
        public CommandPublishOffCanvas(Application application)
            : base(application)
        {
            UserName = Resources.CommandPublishOffCanvasText;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandPublishOffCanvas; }
        }

        protected override bool? Setting(Annotation annotation)
        {
            TableAnnotation table = annotation as TableAnnotation;
            return table != null ? table.PublishOffCanvas : (bool?)null;
        }

        protected override bool Apply(Annotation annotation, object value)
        {
            TableAnnotation table = annotation as TableAnnotation;
            if (table == null)
            {
                return false;
            }
            table.PublishOffCanvas = (bool)value;
            return true;
        }
    }
}
