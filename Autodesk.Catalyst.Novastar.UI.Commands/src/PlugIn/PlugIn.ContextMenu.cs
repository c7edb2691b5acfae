/*
 * Builds the right-click menu contents for the plug-in. The populate handler sorts the menu source
 * into one of these kinds: empty canvas, one or many component instances, a model selection set,
 * or one of six annotation, dimension and table kinds. It then appends shared ribbon controls to
 * context.RibbonControls in a fixed order. AddStyleManagerMenu rebuilds the per-style check boxes
 * on each call, deleting the ones from the previous menu before creating new ones.
 * Multi-selections of annotations are first compared by type and by style, which decides whether a
 * style menu appears and whether any style shows as checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Contexts;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Contexts;

using DetailView = Autodesk.Catalyst.Components.Annotations.Objects.DetailView;

using Autodesk.Catalyst.Novastar.UI.Commands.Commands;

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn
{
    public partial class PlugIn : IPlugIn
    {
        /// <summary>
        /// Populates the context menu ribbon controls.
        /// </summary>
        /// <param name="context"></param>
        private void ContextMenuEvents_OnContextMenuEventPopulate(
                       Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventQueryContentsContext context)
        {
            bool canAdd3DRenderingRibbonControls = true;

            bool emptyContext = context.Source is ContextMenuEmptySource;
            bool componentContext = context.Source is ContextMenuComponentInstanceSource;
            bool componenetsContext = context.Source is ContextMenuComponentInstancesSource;
            // The single and multiple annotation, dimension and table sources all reach only the
            // style controls at the end of this method.
            bool annotationContext = context.Source is ContextMenuAnnotationSource ||
                                            context.Source is ContextMenuDimensionSource ||
                                                context.Source is ContextMenuTableAnnotationSource ||
                                                  context.Source is ContextMenuAnnotationsSource ||
                                                   context.Source is ContextMenuTableAnnotationsSource ||
                                                    context.Source is ContextMenuDimensionsSource;
            // A multi-selection counts as model only when its selection set carries the model
            // identifier string. For any other multi-selection every flag stays false and this
            // method adds no controls.
            ContextMenuMultiSelectionSource multiSelsource = context.Source as ContextMenuMultiSelectionSource;
            bool modelSourcetype = multiSelsource != null &&
                                    multiSelsource.SelectionSet.UniqueIdentifier == "Catalyst-SelectionSet-Model";

            // Runs on every populate before any control is added, whatever source was detected.
            ResetFavoriteSytles();

          
            // Instance sources and model selection sets share the visibility, trail and
            // assembly-feature items.
            if (componentContext || componenetsContext || modelSourcetype)
            {
                if (ShowVisibilityMenuItem)
                {
                    // Only Display if the command is enabled.
                    mVisibilityControl.IsChecked = CheckVisibility(context);
                    // The check state is written before the enabled test, so the shared control is
                    // updated even when it is not added to the menu.
                    Autodesk.Catalyst.Components.Framework.Objects.Command visibilityDiff = mVisibilityControl.Handler as Autodesk.Catalyst.Components.Framework.Objects.Command;
                    if (visibilityDiff != null && visibilityDiff.Enabled)
                    {
                        context.RibbonControls.Add(mVisibilityControl);
                    }
                }

                if (ShowTrailVisibilityMenuItem)
                {
                    // The elbow and trail controls are added for model selection sets too, but the
                    // trail style menu below is built only for instance sources.
                    GetElbowTrailRibbonControls(context.RibbonControls, true);
                    if (componentContext || componenetsContext)
                    {
                        // Only the first related trail drives the style menu and the halo state.
                        // If there is none, or it is hidden, neither is touched.
                        TrailAnnotation trail = CollectRelatedTrailAnnotations(mApplication.ActiveDocument as ModelDocument).FirstOrDefault();

                        if (trail != null && trail.Visibility)
                        {
                            AddStyleManagerMenu(context.RibbonControls, trail, false);
                            // The image is swapped only when the check state changes, keeping the
                            // radio icon in step with IsChecked.
                            if (mHalo.IsChecked != trail.Halo)
                            {
                                mHalo.IsChecked = trail.Halo;
                                mHalo.Image = mHalo.IsChecked ? Statics.RadioChecked : Statics.RadioUnChecked;
                            }
                        }
                    }
                }

                // Added only when the application reports assembly features, and its check state
                // mirrors their current suppression.
                if (Commands.CommandToggleSuppressAssemblyFeatures.CheckHasAssemblyFeatures(Application))
                {
                    mSuppressAssemblyFeaturesControl.IsChecked = Commands.CommandToggleSuppressAssemblyFeatures.CheckSuppressAssemblyFeatures(Application);
                    context.RibbonControls.Add(mSuppressAssemblyFeaturesControl);
                }
            }

            // Model selection sets additionally get the save-selection button and the
            // saved-selections category.
            if (modelSourcetype)
            {
                if (ShowSaveSelectionMenuItem)
                {
                    // Only Display if the command is enabled.
                    Autodesk.Catalyst.Components.Framework.Objects.Command saveDiff = mApplication.CommandManager.Commands[Globals.CommandAddSavedSelection];
                    // The indexer result is used without a null test, so the saved-selection
                    // command must be registered.
                    if (saveDiff.Enabled)
                    {
                        context.RibbonControls.Add(mSaveSelectionBtn);
                    }
                }
                // only add the delete context menu item if the event trigger is the canvas
                if (context.Trigger is ContextMenuCanvasTrigger)
                {
                    AddDeleteContext(context.RibbonControls);
                }
                AddSavedSelctionsCategory(context.RibbonControls);
            }

            // Empty canvas and instance sources get the home, selection, rendering, material and
            // filter items, in that order.
            if (emptyContext || componentContext || componenetsContext)
            {
                Autodesk.Catalyst.Components.Framework.Objects.Command restoreDiff = mApplication.CommandManager.Commands[Globals.CommandRestoreHome];
                if (restoreDiff.Enabled)
                {
                    // The control is looked up in the control definitions under the same command
                    // name rather than created here.
                    RibbonControl existingControl = mControlContext.ControlDefinitions.RibbonControls[Globals.CommandRestoreHome];
                    context.RibbonControls.Add(existingControl);
                }
                if (componentContext || componenetsContext)
                {
                   AddSelectionControls(context.RibbonControls);
                }

                AddRenderingStyleControls(context, canAdd3DRenderingRibbonControls);

                context.RibbonControls.Add(mAssignMaterial);
                context.RibbonControls.Add(mSeperator);

                if (ShowPropertiesFilterMenuItem)
                {
                    // Only Display if the command is enabled.
                    Autodesk.Catalyst.Components.Framework.Objects.Command filter = mFilterProperties.Handler as Autodesk.Catalyst.Components.Framework.Objects.Command;
                    if (filter != null && filter.Enabled)
                    {
                        context.RibbonControls.Add(mFilterProperties);
                        // The same separator object follows both the material item and the filter
                        // item.
                        context.RibbonControls.Add(mSeperator);
                    }
                }
            }

            if (componentContext || componenetsContext)
            {
                // Delete entries are offered only while no heads-up display is active.
                if (mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay == null)
                {
                    AddDeleteContext(context.RibbonControls);
                }
            }

            if (componentContext)
            {
                // Single-instance sources only. AddSickObjectsContext returns early unless the
                // instance is the document's active component instance.
                ContextMenuComponentInstanceSource instanceSource = context.Source as ContextMenuComponentInstanceSource;
                AddSickObjectsContext(context.RibbonControls, instanceSource.ComponentInstance.Object as ComponentInstance);
            }
            // annotations contexts
            {
                // Reached for the six source types listed in annotationContext.
                if (annotationContext)
                {
                    this.AddAnnotationStyleControls(context);
                }
            }
        }

        /// <summary>
        /// Add the style manager context menus based on annotation selection
        /// </summary>
        /// <param name="context"></param>
        private void AddAnnotationStyleControls(Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuEventQueryContentsContext context)
        {
            // The first non-null cast in the order below wins. Single sources pass no mixed flag,
            // so their current style can be shown checked.
            IStyleOwner styleOwner = null;
            ContextMenuAnnotationSource source = context.Source as ContextMenuAnnotationSource;
            ContextMenuDimensionSource dimSource = context.Source as ContextMenuDimensionSource;
            ContextMenuTableAnnotationSource tableSource = context.Source as ContextMenuTableAnnotationSource;
            ContextMenuAnnotationsSource annosSource = context.Source as ContextMenuAnnotationsSource;
            ContextMenuTableAnnotationsSource tablessSource = context.Source as ContextMenuTableAnnotationsSource;
            ContextMenuDimensionsSource dimsSource = context.Source as ContextMenuDimensionsSource;
            if (source != null)
            {
                styleOwner = source.Annotation.Object as IStyleOwner;
                AddStyleManagerMenu(context.RibbonControls, styleOwner);
            }
            else if (dimSource != null)
            {
                styleOwner = dimSource.Dimension.Object as IStyleOwner;
                AddStyleManagerMenu(context.RibbonControls, styleOwner);
            }
            else if (tableSource != null)
            {
                styleOwner = tableSource.TableAnnotation.Object as IStyleOwner;
                AddStyleManagerMenu(context.RibbonControls, styleOwner);
            }
            else
            {
                if (annosSource != null)
                {
                    // A set of differing annotation types gets no style menu, because
                    // AddStyleManagerMenu lists styles for the first item's type only.
                    if (!HasDifferentTypeStyle(annosSource.Annotations))
                    {
                        // Index 0 assumes a non-empty set. The first item supplies the style list,
                        // and a mixed set leaves every style unchecked.
                        styleOwner = annosSource.Annotations[0].Object as IStyleOwner;
                        bool mixed = HasDifferentStyle(annosSource.Annotations);
                        AddStyleManagerMenu(context.RibbonControls, styleOwner, mixed);
                    }
                }
                else if (tablessSource != null)
                {
                    // Table and dimension sets skip the type test and always take the style list
                    // from the first item's type.
                    styleOwner = tablessSource.Annotations[0].Object as IStyleOwner;
                    bool mixed = HasDifferentStyle(tablessSource.Annotations);
                    AddStyleManagerMenu(context.RibbonControls, styleOwner, mixed);
                }
                else if (dimsSource != null)
                {
                    styleOwner = dimsSource.Dimensions[0].Object as IStyleOwner;
                    bool mixed = HasDifferentStyle(dimsSource.Dimensions);
                    AddStyleManagerMenu(context.RibbonControls, styleOwner, mixed);
                }
            }
        }

        /// <summary>
        /// Whether the given annotations have different types
        /// </summary>
        /// <param name="annotations"></param>
        /// <returns></returns>
        private bool HasDifferentTypeStyle(PathedObjectSet annotations)
        {
            // Compares each item's runtime type against the first item's, stopping at the first
            // mismatch.
            bool typeDiff = false;
            PathedObject pathedObj = annotations[0];
            // A set with one item never enters the loop and returns false.
            for (int n = 1; n < annotations.Count; ++n)
            {
                Type annoType = pathedObj.Object.GetType();
                Type curType = annotations[n].Object.GetType();

                // Types whose immediate base type is Arrow form one group, and only that base type
                // is compared. For example, if the first item is Arrow subclass A and the second
                // is subclass B, there is no difference. A third, non-arrow item gives true. If
                // the first item is not an Arrow subclass, an exact type match is required.
                if (annoType.BaseType == typeof(Arrow))
                {
                    if (annoType.BaseType != curType.BaseType)
                    {
                        typeDiff = true;
                        break;
                    }
                    continue;
                }

                if (annoType != curType)
                {
                    typeDiff = true;
                    break;
                }
            }

            return typeDiff;
        }

        /// <summary>
        /// Whether the given annotations have different style
        /// </summary>
        /// <param name="annotations"></param>
        /// <returns></returns>
        private bool HasDifferentStyle(PathedObjectSet annotations)
        {
            // Every item must implement IStyleOwner, since the cast results are used without a
            // null test.
            bool styleDiff = false;
            IStyleOwner styleOwner0 = annotations[0].Object as IStyleOwner;
            for (int n = 1; n < annotations.Count; ++n)
            {
                IStyleOwner styleOwner = annotations[n].Object as IStyleOwner;
                // Stops at the first handle that differs from item 0's handle. A single-item set
                // returns false.
                if (styleOwner0.GetStyleHandle() != styleOwner.GetStyleHandle())
                {
                    styleDiff = true;
                    break;
                }
            }

            return styleDiff;
        }
        /// <summary>
        /// Adds the style list button and the style management buttons. Each button is added only
        /// when its command is registered.
        /// </summary>
        private void AddStyleManagerMenu(RibbonControls container, IStyleOwner styleOwner, bool mixed = false)
        {
            // A null owner adds nothing, not even the separator.
            if (styleOwner == null)
            {
                return;
            }

            // Set as favorite style ribbon button
            Autodesk.Catalyst.Components.Framework.Objects.Command cmd = mApplication.CommandManager.Commands[Globals.CommandSetStyle];
            if (cmd != null)
            {
                // The per-style list is rebuilt only in illustration documents. Elsewhere
                // mSetStyleBtn is added with whatever items it already holds.
                IllustrationDocument illustrationDocument = mApplication.ActiveDocument as IllustrationDocument;
                if (illustrationDocument != null)
                {
                    RibbonControlListButton favoriteStyleListCategory = mSetStyleBtn;

                    // remove old style controls placed into the ribbon
                    foreach (Autodesk.Catalyst.Components.Controls.Objects.RibbonControlCheckBox subcontrol in favoriteStyleListCategory.Items)
                    {
                        // Handlers are detached and the check boxes deleted from the control
                        // definitions. Each populate creates fresh boxes under new GUID keys, so
                        // old ones would otherwise pile up there.
                        subcontrol.Handler = null;
                        mControlContext.ControlDefinitions.DeleteRibbonControl(subcontrol);
                    }

                    // clear the style controls button locally
                    favoriteStyleListCategory.Items.Clear();

                    // create a check box for each style
                    IStyleHandleCollection styleCollection = illustrationDocument.StyleManager.GetStyleHandleCollection(styleOwner.GetType());
                    // With no style collection the method returns before adding the set-style
                    // button or any later button, leaving the list cleared.
                    if (styleCollection == null)
                    {
                        return;
                    }

                    foreach (var style in styleCollection)
                    {
                        // A new GUID per check box keeps definition keys unique across repeated
                        // populates.
                        RibbonControlCheckBox button = mControlContext.ControlDefinitions.CreateRibbonControlCheckBox(Guid.NewGuid().ToString());
                        button.Text = style.DisplayName;
                        if (style.IsDefault)
                        {
                            button.Text += Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.AnnotationStyleDefault;
                        }

                        // The style handle is kept in Tag while every box shares the one set-style
                        // command.
                        button.Tag = style;
                        button.Handler = cmd;
                        // A style is checked only if the selection is not mixed, it is the owner's
                        // style and the owner has no override. For example, an owner on style S
                        // with an override leaves every box unchecked.
                        if (!mixed && style == styleOwner.GetStyleHandle() && !styleOwner.HasOverride())
                        {
                            button.IsChecked = true;
                            button.Image = Statics.RadioChecked;
                        }
                        else
                        {
                            button.IsChecked = false;
                            button.Image = Statics.RadioUnChecked;
                        }
                        favoriteStyleListCategory.Items.Add(button);
                    }
                }
                container.Add(mSetStyleBtn);
            }

            // Save as new style ribbon button
            cmd = mApplication.CommandManager.Commands[Globals.CommandStyleSaveAsNew];
            if (cmd != null)
            {
                container.Add(mStyleSaveAsNewBtn);
            }

            // Rename style ribbon button
            cmd = mApplication.CommandManager.Commands[Globals.CommandRenameStyle];
            if (cmd != null)
            {
                container.Add(mRenameStyleBtn);
            }

            // Set default style ribbon button
            cmd = mApplication.CommandManager.Commands[Globals.CommandSetAsDefaultStyle];
            if (cmd != null)
            {
                container.Add(mSetAsDefaultStyleBtn);
            }

            // Update style ribbon button
            cmd = mApplication.CommandManager.Commands[Globals.CommandUpdateStyle];
            if (cmd != null)
            {
                container.Add(mUpdateStyleBtn);
            }

            // Delete style ribbon button
            cmd = mApplication.CommandManager.Commands[Globals.CommandDeleteStyle];
            if (cmd != null)
            {
                container.Add(mDeleteStyleBtn);
            }

            // The separator is added even when none of the style commands is registered.
            container.Add(mSeparator);
        }
        /// <summary>
        /// Offers ignore and delete split buttons for detail views and dimensions flagged IsSick in
        /// the active instance's definition.
        /// </summary>
        private void AddSickObjectsContext(RibbonControls container, ComponentInstance instance)
        {
            // No instance, no joy
            if (instance == null)
            {
                return;
            }
            // always clear the controls
            mIgnoreSickObjectSplit.Items.Clear();
            mDeleteSickObjectsSplit.Items.Clear();

            // Clearing happens before these checks, so any early return leaves both split buttons
            // empty.
            ModelDocument doc = Application.ActiveDocument as ModelDocument;
            // sick objects only exist in model documents
            if (doc == null)
            {
                return;
            }
            // the instance must be the active instance
            if (instance != doc.ActiveComponentInstance)
            {
                return;
            }

            ComponentDefinition def = instance.Child;
            if (def == null)
            {
                return;
            }

            // look for a sick detail view
            bool detailViewSick = false;
            // Only DetailView annotations are tested, and the loop stops at the first one that is
            // sick.
            foreach (Annotation annotation in def.Annotations)
            {
                DetailView detailView = annotation as DetailView;
                if (detailView == null || !detailView.IsSick)
                {
                    continue;
                }
                detailViewSick = true;
                break;
            }
            // look for a sick dimension
            bool dimensionSick = false;
            // Stops at the first sick dimension; only its presence matters.
            foreach (Dimension dimension in def.Dimensions)
            {
                if (!dimension.IsSick)
                {
                    continue;
                }
                dimensionSick = true;
                break;
            }

            if (detailViewSick == true)
            {
                mIgnoreSickObjectSplit.Items.Add(mIgnoreSickDetailViews);
                container.Add(mIgnoreSickObjectSplit);

                mDeleteSickObjectsSplit.Items.Add(mDeleteSickDetailVIews);
                container.Add(mDeleteSickObjectsSplit);

                container.Add(mSeperator);
            }

            if (dimensionSick == true)
            {
                mIgnoreSickObjectSplit.Items.Add(mIgnoreSickDimensions);
                mDeleteSickObjectsSplit.Items.Add(mDeleteSickDimensions);

                // The split buttons are the same objects in both branches. When both kinds are
                // sick, the detail view branch has already added them, and the dimension items
                // appended above still appear inside them. So each split button and the separator
                // are added once.
                if (detailViewSick != true)
                {

                    container.Add(mIgnoreSickObjectSplit);
                    container.Add(mDeleteSickObjectsSplit);

                    container.Add(mSeperator);
                }
            }
        }

        private void AddDeleteContext(RibbonControls container)
        {
        }

        /// <summary>
        /// True only when the active document has a non-empty selection on a 3D model sheet with a
        /// model. In addition, every selected object must be an Annotation, a Leader, a subclass of
        /// either, or a component instance referenced by the model's root definition.
        /// </summary>
        private bool ShowDeleteMenuItem
        {
            get
            {
                Document doc = mApplication.ActiveDocument;
                // An empty selection returns false instead of passing the loop with nothing to
                // check.
                if (doc == null || doc.SelectionSet.Count == 0)
                {
                    return false;
                }

                ModelSheet3D modelSheet = doc.ActiveSheet as ModelSheet3D;
                if (modelSheet == null)
                {
                    return false;
                }

                ModelBlock model = modelSheet.Model;
                if (model == null)
                {
                    return false;
                }

                // add any knowm types that can't be checked by their instance
                List<Type> exlusivetypes = new List<Type>()
                {
                      typeof(Annotation),
                       typeof(Leader),
                   };

                foreach (PathedObject pathedObj in mApplication.ActiveDocument.SelectionSet)
                {
                    ComponentInstance instance = pathedObj.Object as ComponentInstance;
                    // check each type if is not a component instance
                    if (instance == null)
                    {
                        // IsAssignableFrom accepts subclasses, so any annotation or leader type
                        // passes. Any other non-instance object rejects the whole selection.
                        if (exlusivetypes.Exists(type => type.IsAssignableFrom(pathedObj.Object.GetType())) != true)
                        {
                            return false;
                        }
                        continue;
                    }
                    // make sure that the instance is direct descendent of the Model
                    if (model.ComponentInstance.Child.ReferencedComponentInstances.Contains(instance) != true)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
