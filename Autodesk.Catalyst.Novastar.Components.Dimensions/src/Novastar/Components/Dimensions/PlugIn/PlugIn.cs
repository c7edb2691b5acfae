/*
 * Registers a handler for context-menu source queries while the plug-in is active. When the
 * current selection consists only of dimension objects, the handler swaps the menu source for a
 * dimension-specific one. OnActivate must run before OnDeactivate, since both reach the event
 * manager through the application stored at activation. The plug-in supplies one type factory and
 * no settings, UI or commands.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.UI.CommonResources;
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
using DrawingColor = System.Drawing.Color;
using DrawingPoint = System.Drawing.Point;
using SysPath = System.IO.Path;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn
{
    public partial class PlugIn : IPlugIn
    {

        /// <summary>
        /// Set in OnActivate and read again in OnDeactivate, so the handler detached there is the
        /// same one that was attached.
        /// </summary>
        Application mApplication;


        #region IPlugIn

        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.None; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
            mApplication = application as Application;

            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventQuerySource += contextMenuEvents_OnContextMenuEventQuerySource;
        }

        void IPlugIn.OnDeactivate()
        {
            ContextMenuEvents contextMenuEvents = mApplication.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventQuerySource -= contextMenuEvents_OnContextMenuEventQuerySource;
        }

        void IPlugIn.OnCreateUI()
        {
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        void IPlugIn.OnCreateCommands()
        {
        }

        void IPlugIn.OnDestroyCommands()
        {
        }
        #endregion

        #region IPlugIn
        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            // A new collection holding the shared Factory instance is built on each read.
            get { return new RegisteredTypeFactories { Factory.Instance }; }
        }

        IFrameworkSettings IPlugIn.Settings
        {
            // No framework settings are supplied.
            get { return null; }
        }
        #endregion

        private void contextMenuEvents_OnContextMenuEventQuerySource(ContextMenuEventQuerySourceContext context)
        {
            EvaluateDimensionSource(context);
        }

        /// <summary>
        /// Leaves context.Source unchanged unless three things hold: the selection is non-empty,
        /// the source is not a component-instance, heads-up-display or modifier source, and every
        /// selected type is AnnotativeDimension or derived from it.
        /// </summary>
        private void EvaluateDimensionSource(ContextMenuEventQuerySourceContext context)
        {
            // This early return also guards the All test below, which would return true for an
            // empty type set.
            if (0 == context.Window.Document.SelectionSet.Count)
                return;

            if (
                context.Source is ContextMenuComponentInstanceSource ||
                context.Source is ContextMenuComponentInstancesSource)
                return;

            if (
                context.Source is ContextMenuHeadsUpDisplayItemSource ||
                context.Source is ContextMenuHeadsUpDisplaySource)
                return;

            if (
                context.Source is ContextMenuModifierSource)
                return;

            Set<Type> uniqueTypes = context.Window.Document.SelectionSet.Types;
            Type dimensionType = typeof(AnnotativeDimension);
            // For example, a selection whose types are LinearDimension and RadiusDimension passes
            // when both derive from AnnotativeDimension. One extra type that does not derive from
            // it makes the test fail, and the source stays as it was.
            if (uniqueTypes.All(uniqueType => dimensionType.IsAssignableFrom(uniqueType)))
            {
                ContextMenuSource dimensionSource = CreateDimensionSource(context);
                // A null result from CreateDimensionSource keeps the original source.
                if (dimensionSource != null)
                    context.Source = dimensionSource;
            }
        }
    }
}
